/*
 * Builds the pause and game-over screen for a networked match. Presenting it reads the room's
 * "gmod" property to choose between the team and single-player layouts. Opening it blocks gameplay
 * input and fills the layout with one name, kills and gold label per player, ordered by kills.
 * Closing it gives input back. ShowGameOver reuses the same presentation after retitling the
 * screen, hiding resume and, in team mode, announcing the winner from the score labels' text.
 */
using System;
using DG.Tweening;
using ORUI;
using UnityEngine;
using UnityEngine.UI;

public class PauseViewController : ORUIViewController<PauseViewController> {
	public GameObject teamUI;
	public GameObject singleUI;
	public GameObject resumeBtn;
	private GameModes gameMode;
	public Text       labelPrefab;
	public Text       titleLabel;
	public Transform SingleParent;
	public Transform TeamBlueParent;
	public Transform TeamRedParent;
	/// <summary>
	/// Cached on first access to playerEvh; the lookup needs a scene object named "Player" with
	/// this component.
	/// </summary>
	private vp_FPPlayerEventHandler _playerEvh;
	public  vp_FPPlayerEventHandler playerEvh {
		get {
			if ( _playerEvh == null ) {
				_playerEvh = GameObject.Find( "Player" ).GetComponent<vp_FPPlayerEventHandler>();
			}

			return _playerEvh;
		}
	}

	public override void PresentViewController() {
		// gameMode is set here, before base presentation, so the Zombies check in
		// OnViewControllerOpened sees the current mode.
		gameMode = (GameModes) PhotonNetwork.room.CustomProperties["gmod"];
		if ( gameMode == GameModes.TeamDeathMatch ) {
			teamUI.SetActive( true );
			singleUI.SetActive( false );
		} else {
			teamUI.SetActive( false );
			singleUI.SetActive( true );
		}

		base.PresentViewController();
	}

	public void ShowGameOver() {
		// Read again here because the team branch below needs the mode before
		// PresentViewController runs.
		gameMode = (GameModes) PhotonNetwork.room.CustomProperties["gmod"];
		titleLabel.text = "GAME OVER";
		AdManager.Instance.ShowAd();
		resumeBtn.SetActive( false );
		print( "@Inside GameOver gamemode is :" + gameMode );
		if ( gameMode == GameModes.TeamDeathMatch ) {
			// Scores are parsed from the displayed UI text; int.Parse throws if a label holds
			// anything non-numeric, such as an empty string.
			int blueScore = int.Parse( ZALVITIAScoreSyncer.Instance.blueTeamScoreUI.text );
			int redScore = int.Parse( ZALVITIAScoreSyncer.Instance.redTeamScoreUI.text );
			// Equal scores, such as 5 and 5, fall through to the tie alert.
			if ( redScore > blueScore )
				ORAlertViewController.Instance.PresentAlertView( "Red Team Won", "OK", "Game Over" );
			else if ( redScore < blueScore )
				ORAlertViewController.Instance.PresentAlertView( "Blue Team Won", "OK", "Game Over" );
			else
				ORAlertViewController.Instance.PresentAlertView( "Tie", "OK", "Game Over" );
			// Both branches end by presenting the view; team mode only adds the winner alert
			// first.
			PresentViewController();

		} else {
			PresentViewController();
		}
	}

	protected override void OnViewControllerClosed() {
		base.OnViewControllerClosed();
		playerEvh.AllowGameplayInput.Set( true );
	}

	protected override void OnViewControllerOpened() {
		base.OnViewControllerOpened();
		// Input stays off until OnViewControllerClosed turns it back on.
		playerEvh.AllowGameplayInput.Set( false );
		// List the scores in order

		var rankList = new ScoreElement[PhotonNetwork.playerList.Length];
		for ( int i = 0; i < PhotonNetwork.playerList.Length; i++ ) {
			PhotonPlayer player = PhotonNetwork.playerList[i];
			// Three fresh labels per player, one for each column: "Names", "Kills" and "Gold".
			Text nameLabel = Instantiate( labelPrefab );
			Text kills = Instantiate( labelPrefab );
			Text gold = Instantiate( labelPrefab );

			Debug.Log( "@PauseViewController listing player : " + player.NickName + " team : " + player.GetTeam() );

			nameLabel.text = player.NickName;
			// Assumes every player has "frag" and "gold" custom properties; a missing key would
			// make ToString fail.
			kills.text = player.CustomProperties["frag"].ToString();
			gold.text = player.CustomProperties["gold"].ToString();

			if ( gameMode == GameModes.Zombies ) {
				// In Zombies mode the kills column shows this session's zombie kill count for
				// every row instead of the player's frag count.
				kills.text = ZALVITIAScoreSyncer.Instance.ZombiesKilledThisSession.ToString();
			}

			print( string.Format( "test for custom props : \nfrag:{0}\ngold:{1}", player.CustomProperties["frag"],
			        player.CustomProperties["gold"] ) );


			print( "Team is : " + player.GetTeam() );
			
			Transform parent = null;
			// Players with no team or an unlisted team go into the single-player layout.
			switch ( player.GetTeam() ) {
				
				case PunTeams.Team.none:
					parent = SingleParent;
					break;
				case PunTeams.Team.red:
					parent = TeamRedParent;
					break;
				case PunTeams.Team.blue:
					parent = TeamBlueParent;
					break;
				default:
					parent = SingleParent;
					break;
			}

			// Each parent needs children named "Names", "Kills" and "Gold"; the false argument
			// keeps the labels' local layout values.
			nameLabel.transform.SetParent( parent.Find( "Names" ), false );
			kills.transform.SetParent( parent.Find( "Kills" ), false );
			gold.transform.SetParent( parent.Find( "Gold" ), false );

			rankList[i] = new ScoreElement {
				labelTransforms = new[] {nameLabel.transform, kills.transform, gold.transform},
				killCount = int.Parse( kills.text )
			};
		}

		// Descending by kills: counts 3, 7 and 5 sort to 7, 5, 3.
		Array.Sort( rankList, ( x, y ) => y.killCount.CompareTo( x.killCount ) );

		for ( int i = 0; i < rankList.Length; i++ ) {
			for ( int j = 0; j < rankList[i].labelTransforms.Length; j++ ) {
				// Giving each label of rank i sibling index i puts the highest score first in
				// every column. In a team column, relative order still follows the global rank.
				rankList[i].labelTransforms[j].SetSiblingIndex( i );
			}
		}
	}

	public void ResumeGame() {
		CloseViewController();
	}
	
	public void LeaveGame()
	{
		PhotonNetwork.LeaveRoom();
	}
	/// <summary>
	/// Pairs a player's three label transforms with their kill count so that the transforms can be
	/// reordered after sorting.
	/// </summary>
	private struct ScoreElement {
		public Transform[] labelTransforms;
		public int        killCount;
	}
}
