using UnityEngine;

/// <summary>
/// ZALVITIA dropped object. Handles anything that is dropped from an enemy, like pickups, weaponsdrop etc
/// </summary>
public class ZALVITIADroppedObject : MonoBehaviour
{
	public GameObject[] children;
}
