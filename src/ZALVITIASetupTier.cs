/*
 * On enable, looks up this weapon's unlock data by its object name and, if the weapon is equipped,
 * swaps its prefab for one loaded from Resources/Finals and stores its sync index.
 */
using UnityEngine;

public class ZALVITIASetupTier : MonoBehaviour
{
	private vp_FPWeapon vpWeapon;
	public int thisWeaponsSyncIndex = -1;
	
	void OnEnable () {

		vpWeapon = transform.GetComponent<vp_FPWeapon>();

		SetupCurrentWeaponTier();
	}	

	void SetupCurrentWeaponTier()
	{
		// Drops the first character of the name, so an object named "XRifle" looks up "Rifle".
		string weaponName = vpWeapon.gameObject.name.Remove(0, 1);

		Debug.LogWarning("=========>Weapon name: " + weaponName);

		WeaponUnlockHelper helper = DataHolder.IsWeaponUnlocked(weaponName);

		if(!helper.isEquipped)
		{
			// When the weapon is not equipped, thisWeaponsSyncIndex keeps its earlier value, -1 by
			// default.
			return;
		}



		vpWeapon.WeaponPrefab = Resources.Load("Finals/" + helper.rawWeaponName) as GameObject;
		
		this.thisWeaponsSyncIndex = helper.weaponIndex;
	}

}//eoclass ZALVITIASetupTier
