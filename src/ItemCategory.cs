/// <summary>
/// The order matches InventoryViewController.toggleList: WEAPON 0, SKIN 1, ARMOR 2.
/// </summary>
public enum ItemCategory
{
    WEAPON,
    SKIN,
    ARMOR
}
