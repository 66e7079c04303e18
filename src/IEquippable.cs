/// <summary>
/// An equippable item: its category, its current inventory slot and a position reset.
/// </summary>
public interface IEquippable
{
    ItemCategory itemType { get; }
    ZALVITIAInventorySlot currentSlot { get; set; }
    void ResetPosition();
}
