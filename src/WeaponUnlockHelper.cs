/// <summary>
/// Answer of DataHolder.IsWeaponUnlocked: whether the weapon is equipped, its raw name and sync index.
/// </summary>
public class WeaponUnlockHelper {
	public bool   isEquipped;
	public string rawWeaponName;
	public int    weaponIndex;
}
