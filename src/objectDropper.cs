/*
 * Spawns a networked pickup where this object is destroyed, with a randomly chosen type.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class objectDropper : Photon.MonoBehaviour {

	public ObjectToDropType objectToDrop = ObjectToDropType.HealthAndAmmo;
	ObjectType droptype = ObjectType.Health;
	public GameObject go;
	public void OnDestroy()
	{
		if (objectToDrop == ObjectToDropType.MoneyAndHealthAndAmmo)
		{
			// Integer Random.Range excludes its upper bound: 0 to 2 picks Health, Ammo or Money,
			// and 0 to 1 picks Health or Ammo.
			droptype = (ObjectType)UnityEngine.Random.Range(0, 3);

		}
		else
		{
			droptype = (ObjectType)UnityEngine.Random.Range(0, 2);

		}
		if (PhotonNetwork.isMasterClient)
		{
			// Only the master spawns the pickup, using the prefab name of go, and sets its type
			// right away.
			PhotonNetwork.InstantiateSceneObject(go.name, transform.position,Quaternion.identity, 0, null).GetComponent<droppedObject>().setType(droptype);
		}
	}

	public enum ObjectToDropType
	{
		HealthAndAmmo, MoneyAndHealthAndAmmo
	}
	public enum ObjectType
	{
		Health, Ammo, Money
	}

}
