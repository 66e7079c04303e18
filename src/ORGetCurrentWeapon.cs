using UnityEngine;

/// <summary>
/// The local UFPS player's current weapon as a zero-based index (UFPS counts from 1).
/// </summary>
public static class ORGetCurrentWeapon {
	public static int GetCurrentWeaponIndex() {
		return GameObject.Find( "Player" ).GetComponent<vp_FPPlayerEventHandler>().CurrentWeaponIndex.Get() - 1;
	}
}
