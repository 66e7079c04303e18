/*
 * Scatters 20 coins above a level once one is assigned. Only the master spawns them, and every
 * client then clears level so that nothing repeats.
 */
using UnityEngine;

public class initialCoins : Photon.MonoBehaviour {
	public GameObject coin;
	public GameObject level;

	private void Update() {
		if ( level == null ) {
			return;
		}
		if ( PhotonNetwork.isMasterClient ) {
			for ( int i = 0; i < 20; i++ ) {
				// Integer Random.Range gives x and z offsets from -10 to 9, and heights run 20,
				// 30, … up to 210 above the level.
				PhotonNetwork.InstantiateSceneObject
					( coin.name, 
					level.transform.position + new 
					Vector3( Random.Range( -10, 10 ),
						20 + 10 * i,
						Random.Range( -10, 10 ) ), 
					Quaternion.identity, 0, 
					null );
			}
		}
		level = null;
	}
}
