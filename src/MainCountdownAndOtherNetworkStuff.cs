using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On "syncedScriptHolder": the match clock. The master counts timeLeft down and shares it; at zero
/// every client gets EOnGameOver and the game-over scoreboard. The master also keeps score totals.
/// </summary>
public class MainCountdownAndOtherNetworkStuff : Photon.MonoBehaviour {
	public static event Action EOnGameOver;
	public float timeLeft = 300f;
	public Text  timeLeftLabel;
	// player id -> { frags, score }, kept on the master client
	public Dictionary<int, int[]> totals = new Dictionary<int, int[]>();
	private bool over;

	void Update() {
		if ( over ) return;
		if ( PhotonNetwork.isMasterClient ) {
			timeLeft -= Time.deltaTime;
			if ( timeLeft <= 0 ) {
				timeLeft = 0;
				photonView.RPC( "GameOver", PhotonTargets.All );
			}
		}
		if ( timeLeftLabel ) {
			timeLeftLabel.text = string.Format( "{0}:{1:00}", (int) timeLeft / 60, (int) timeLeft % 60 );
		}
	}

	void OnPhotonSerializeView( PhotonStream stream, PhotonMessageInfo info ) {
		if ( stream.isWriting ) {
			stream.SendNext( timeLeft );
		} else {
			timeLeft = (float) stream.ReceiveNext();
		}
	}

	[PunRPC]
	public void GameOver() {
		if ( over ) return;
		over = true;
		if ( EOnGameOver != null ) {
			EOnGameOver();
		}
		PauseViewController.Instance.ShowGameOver();
	}

	public void registerScoreOnMaster( int playerId, int frags, int score ) {
		int[] t;
		if ( !totals.TryGetValue( playerId, out t ) ) {
			totals[playerId] = t = new int[2];
		}
		t[0] += frags;
		t[1] += score;
	}
}
