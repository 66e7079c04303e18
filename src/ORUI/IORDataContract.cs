/*
 * Read-only stats, price and lock state of an item, a settable slot index, and Unlock to open it.
 */
namespace ORUI
{
    public interface IORDataContract
    {
        string ItemName { get; }
        string ItemDescription { get; }
        ItemCategory ItemType { get; }
        int Price { get; }
        bool IsLocked { get; }
        int HealthBonus { get; }
        int ArmorBonus { get; }
        float DamageBonus { get; }
        int ParentSlotIndex { get; set; }
        void Unlock();
    }
}
