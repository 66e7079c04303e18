/*
 * Holds a public number; the master-client branch in OnDestroy runs no statements.
 */
using UnityEngine;
using Random = UnityEngine.Random;

public class boxScript : Photon.MonoBehaviour {
	

	public int number;

	void OnDestroy() {

		if ( PhotonNetwork.isMasterClient ) {

		}
		
	}
	
}
