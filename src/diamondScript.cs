/*
 * Destroys this networked object as soon as any collider enters its trigger.
 */
using Photon;
using UnityEngine;

public class diamondScript : Photon.MonoBehaviour {
	private void OnTriggerEnter( Collider e ) {
	PhotonNetwork.Destroy( gameObject );
	}
}
