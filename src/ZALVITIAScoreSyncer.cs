/*
 * Tracks the local player's match score, frags and session gold, shows the local and team scores
 * on UI Text, and publishes frag, name and gold as the local Photon player's custom properties.
 * Start zeroes everything and counts one match played. Each LocalFrag assignment raises the
 * persistent kill counters and adds 10 points through AddScore. In team deathmatch, AddScore also
 * adds those points to the local player's team and pushes both team totals to other clients
 * through RefreshScores. The master client sends the current totals to each player who joins, and
 * it keeps a per-actor table through RPCs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using ExitGames.Client.Photon;

public class ZALVITIAScoreSyncer : Photon.MonoBehaviour 
{
	/// <summary>
	/// Per-player record used for the start-of-match properties and as the value type in
	/// playerScores.
	/// </summary>
	public class PlayerScoreStats 
	{
		public string name{ get; set; }
		public int gold{ get; set; }
		public int frag{ get; set; }
	}

	private int _zks;
	/// <summary>
	/// Any assignment adds 10 to LocalScore, even one that repeats the current value.
	/// </summary>
	public int ZombiesKilledThisSession{
		get{
			return _zks;
		}
		set{
			LocalScore += 10;
			_zks = value;
		}
	}

	private static ZALVITIAScoreSyncer _instance; 
	/// <summary>
	/// Found by the scene object named exactly ZALVITIAScoreSyncer; GameObject.Find returns null if
	/// that object is missing or inactive, so the first access would then throw.
	/// </summary>
	public static ZALVITIAScoreSyncer Instance{ 
		get{
			if(_instance == null){				
				_instance = GameObject.Find("ZALVITIAScoreSyncer").transform.GetComponent<ZALVITIAScoreSyncer>();
			}
			return _instance;
		}
	}

	private GameModes gameMode;

	/// <summary>
	/// Keys are actor ids cast to short, and every lookup must use the same cast, because a boxed
	/// int and a boxed short count as different keys.
	/// </summary>
	public System.Collections.Hashtable playerScores = new System.Collections.Hashtable();

	/// <summary>
	/// Builds a fresh table with frag and gold at zero and sends it as the local player's
	/// properties; this is called after leaving a room.
	/// </summary>
	public void ResetPlayerScore()
	{
		PlayerScoreStats scoreStat = new PlayerScoreStats();
		scoreStat.frag = 0;
		scoreStat.name = currentPlayer.name;		
		scoreStat.gold = 0;

		

		ExitGames.Client.Photon.Hashtable hasht = new ExitGames.Client.Photon.Hashtable();
		hasht.Add("frag", scoreStat.frag);
		hasht.Add("name", scoreStat.name);
		hasht.Add("gold", scoreStat.gold);

		PhotonNetwork.player.SetCustomProperties(hasht);

		Debug.LogWarning(string.Format("test for custom props : \nfrag:{0}\ngold:{1}", currentPlayer.CustomProperties["frag"], currentPlayer.CustomProperties["gold"]));

	}

	private PhotonPlayer currentPlayer;

	private int _CurrentSessionGold;

	/// <summary>
	/// The setter writes into the shared hasht table and sends the whole table, so once LocalFrag
	/// has been set, the latest frag goes along too.
	/// </summary>
	public int CurrentSessionGold{
		get{
			return _CurrentSessionGold;
		}
		set{
			_CurrentSessionGold = value;

			Debug.Log("Player : " + PhotonNetwork.player.ID + PhotonNetwork.player.name + " Current session gold is set to : " + _CurrentSessionGold);
			hasht["gold"] = _CurrentSessionGold;
			PhotonNetwork.player.SetCustomProperties(hasht);
		}
	}

	public Text localScoreUI;
	public Text blueTeamScoreUI;
	public Text redTeamScoreUI;

	private int _score;
	public int LocalScore{
		get{
			return _score;
		}
		set{
			_score = value;			
			localScoreUI.text = "SCORE - " + _score.ToString();
		}
	}

	/// <summary>
	/// Always adds to LocalScore. In team deathmatch, any team other than blue counts toward red.
	/// For example, blue 20 and red 30, with a blue player adding 10, gives blue 30, and the other
	/// clients receive (30, 30).
	/// </summary>
	private void AddScore(int scoreToAdd)
	{		
		LocalScore += scoreToAdd;
		print("getteam: " + TeamExtensions.GetTeam(PhotonNetwork.player));
		if(gameMode == GameModes.TeamDeathMatch)
		{
			if(TeamExtensions.GetTeam(PhotonNetwork.player) == PunTeams.Team.blue)
			{				
				blueTeamScore += scoreToAdd;
				blueTeamScoreUI.text = blueTeamScore.ToString();
			}else{			
				redTeamScore += scoreToAdd;	
				redTeamScoreUI.text = redTeamScore.ToString();		
			}			

			photonView.RPC("RefreshScores", PhotonTargets.Others, blueTeamScore, redTeamScore);
		}
	}

	/// <summary>
	/// The received totals replace the local values and labels rather than being added to them.
	/// </summary>
	[PunRPC]
	public void RefreshScores(int blueTeamScore, int redTeamScore)
	{
		this.blueTeamScore = blueTeamScore;
		this.redTeamScore = redTeamScore;
		blueTeamScoreUI.text = this.blueTeamScore.ToString();
		redTeamScoreUI.text = this.redTeamScore.ToString();
	}

	public int blueTeamScore
	{ get; set; }

	public int redTeamScore
	{ get; set; }

	private int _LocalFrag;

	public int LocalFrag{
		get{
			return _LocalFrag;
		}
		// Each assignment counts as one kill, whatever the value: the PlayerPrefs total and
		// DataHolder.PlayersKilled each rise by one, and 10 points are added.
		set
		{
			_LocalFrag = value;

			Debug.Log("Player : " + PhotonNetwork.player.ID + PhotonNetwork.player.name + " fragcount is set to : " + _LocalFrag);

			int kills = PlayerPrefs.GetInt("zalvitia_allfrags") + 1;
			PlayerPrefs.SetInt("zalvitia_allfrags", kills);
			PlayerPrefs.Save();

			hasht["frag"] = _LocalFrag;

			PhotonNetwork.player.SetCustomProperties(hasht);

			DataHolder.PlayersKilled++;
			AddScore(10);
		}
	}

	/// <summary>
	/// Shared property table for the gold and frag setters; Start builds its own local table under
	/// the same name.
	/// </summary>
	ExitGames.Client.Photon.Hashtable hasht = new ExitGames.Client.Photon.Hashtable();

	/// <summary>
	/// The player reference is taken first because the property table below uses its name;
	/// localScoreUI and both team labels must be assigned before this runs.
	/// </summary>
	void Start()
	{
		currentPlayer = PhotonNetwork.player;

		DataHolder.MatchesPlayed++;

		LocalScore = 0;

	
			

			// The game mode is read once here, so AddScore uses the mode that was active at start.
			gameMode = NetworkManager.gameMode;

		blueTeamScore = 0;
		redTeamScore = 0;

		blueTeamScoreUI.text = "0";
		redTeamScoreUI.text = "0";

		PlayerScoreStats scoreStat = new PlayerScoreStats();
		scoreStat.frag = 0;
		scoreStat.name = currentPlayer.name;		
		scoreStat.gold = 0;

				

		ExitGames.Client.Photon.Hashtable hasht = new ExitGames.Client.Photon.Hashtable();
		hasht.Add("frag", scoreStat.frag);
		hasht.Add("name", scoreStat.name);
		hasht.Add("gold", scoreStat.gold);

		currentPlayer.SetCustomProperties(hasht);
	}////Start

	

	/// <summary>
	/// Photon callback; it zeroes the published frag and gold once the room is left.
	/// </summary>
	void OnLeftRoom()
	{
		Debug.LogWarning("Left Room Called");
		ResetPlayerScore();
	}

	#region RPCS
	void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{
		
	}

	[PunRPC]
	public void SyncScoreOnAllClients()
	{
		
	}

	/// <summary>
	/// This is called first 
	/// It will store the player score on the master client , which will initiate the sync process 
	/// playerid : actor id of the player whose score is to be stored
	/// score : the new score of the player
	/// </summary>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="score">Score.</param>
	[PunRPC]
	public void RegisterScoreOnMaster(int playerId, PlayerScoreStats score)        
	{
		// If the actor id was never registered, it returns with a log before the master check;
		// otherwise, it replaces the whole record.
		if(!playerScores.ContainsKey((short)playerId))
		{	
			Debug.Log("Playerstats doesn't contain actor id: " + playerId);
			return;
		}

		if (!PhotonNetwork.isMasterClient) {
			Debug.LogError("You are trying to call RegisterScoreOnMaster on a client which is not the master client , actor id: " + PhotonNetwork.player.ID);
			return;
		}
		
		playerScores[(short)playerId] = score;
		
		SyncScoreOnAllClients ();
	}//RegisterScoreOnMaster

	/// <summary>
	/// Pressing 1 adds 10 points through the same path as a kill, team totals included.
	/// </summary>
	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Alpha1))
		{
			AddScore(10);
		}
	}

	
	/// <summary>
	/// This will create a entry in the score table
	/// This should be called whenever a new player is created in the game
	/// </summary>
	/// <param name="playerId">Player identifier.</param>
	/// <param name="score">Score.</param>
	[PunRPC]
	public void RegisterNewScoreEntryOnMaster(int playerId, PlayerScoreStats score)
	{
		// Only the master proceeds; the passed score is ignored and a zeroed record is built from
		// the player's name.
		if (!PhotonNetwork.isMasterClient) {
			Debug.LogError("You are trying to call RegisterNewScoreEntryOnMaster on a client which is not the master client , actor id: " + PhotonNetwork.player.ID);
			return;
		}

		PlayerScoreStats scoreStat = new PlayerScoreStats();
		scoreStat.frag = 0;
		scoreStat.name = PhotonPlayer.Find(playerId).name;
		
		scoreStat.gold = 0;

		// Hashtable.Add throws if this actor id is already present.
		playerScores.Add((short)playerId, scoreStat);
		SyncScoreOnAllClients ();
	}

	[PunRPC]
	public void RemoveScoreEntryOnMaster(int playerid)
	{
		// Unlike RegisterScoreOnMaster, a missing id is logged here as an error.
		if(!playerScores.ContainsKey((short)playerid))
		{	
			Debug.LogError("Playerstats doesn't contain actor id: " + playerid);
			return;
		}

		if (!PhotonNetwork.isMasterClient) {
			Debug.LogError("You are trying to call RegisterScoreOnMaster on a client which is not the master client , actor id: " + PhotonNetwork.player.ID);
			return;
		}
		
		playerScores.Remove((short)playerid);
		SyncScoreOnAllClients ();
	}
	#endregion	
	void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{		
		// Only the master answers, and it sends the current team totals to the newcomer alone.
		if(PhotonNetwork.isMasterClient)//if you are the master client , synchronize all the scores		
		{
			photonView.RPC("RefreshScores", newPlayer, blueTeamScore, redTeamScore);			
		}
	}

	void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
	{
	}

}//eoclass ZALVITIAScoreSync
