/*
 * Adds score for a player on the master's shared score holder and forwards calls from other
 * clients to the master.
 */
using UnityEngine;

public class dropperSCore : Photon.MonoBehaviour {
	private MainCountdownAndOtherNetworkStuff mcaons;
	public  int                              score;
	[PunRPC]
	public void plusScore( int id, int scoreinc ) {
		if ( PhotonNetwork.isMasterClient ) {
			if ( mcaons == null ) {
				mcaons =
					GameObject.Find( "syncedScriptHolder" )
						.GetComponent<MainCountdownAndOtherNetworkStuff>();
			}

			// An id of -9999 means the local player: the master substitutes its own ID, and below,
			// the local score field also grows by scoreinc.
			mcaons.registerScoreOnMaster(
				id == -9999 ? PhotonNetwork.player.ID : id, 0,
				scoreinc );
		} else {
			photonView.RPC( "plusScore", PhotonTargets.MasterClient,
				PhotonNetwork.player.ID, scoreinc );
		}
		if ( id == -9999 ) {
			score += scoreinc;
		}
	}
}
