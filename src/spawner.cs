/*
 * Creates four networked scene copies of the enemy prefab at the corners of a 14-unit square
 * centred on the given point, using x as world X and y as world Z.
 */
using UnityEngine;
public class spawner : MonoBehaviour {

	public GameObject enemyPrefab;


	public void spawnInRoom(int x, int y)
	{
        Debug.Log("************** spawnInRoom " + x +" " + y);
        PhotonNetwork.InstantiateSceneObject(this.enemyPrefab.name, new Vector3(x - 7, 0, y - 7), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject(this.enemyPrefab.name, new Vector3(x + 7, 0, y - 7), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject(this.enemyPrefab.name, new Vector3(x - 7, 0, y + 7), Quaternion.identity, 0, null);
        PhotonNetwork.InstantiateSceneObject(this.enemyPrefab.name, new Vector3(x + 7, 0, y + 7), Quaternion.identity, 0, null);
	}
}
