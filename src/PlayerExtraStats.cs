/*
 * Holds three stat bonuses. Each property reads and writes its own float key in PlayerPrefs and
 * saves on every set, so every copy of the struct shares the same values.
 */
using UnityEngine;

public struct PlayerExtraStats
{
	public enum StatType {
		Health,
		Armor,
		Damage
	}
	public float HealthBonus {
		get {
			return PlayerPrefs.GetFloat ("HealthBonus");	
		}
		set {
			PlayerPrefs.SetFloat ("HealthBonus", value);
			PlayerPrefs.Save ();
		}
		}

	public float ArmorBonus {
		get {
			return PlayerPrefs.GetFloat ("ArmorBonus");	
		}
		set {
			PlayerPrefs.SetFloat ("ArmorBonus", value);
			PlayerPrefs.Save ();
		}
	}

	public float DamageBonus {
		get {
			return PlayerPrefs.GetFloat ("DamageBonus");	
		}
		set {
			PlayerPrefs.SetFloat ("DamageBonus", value);
			PlayerPrefs.Save ();
		}
	}
}
