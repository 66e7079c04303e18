using UnityEngine;

/// <summary>
/// In each level: reads the game mode from the room's "gmod", picks the team in Team Death Match,
/// spawns the local avatar at a "respawnPoint", spawns the enemies in Zombies (master client) and
/// goes back to the menu when the room is left.
/// </summary>
public class NetworkManager : Photon.MonoBehaviour {
	public static GameModes gameMode;
	public GameObject playerPrefab;
	public Transform  level;

	void Awake() {
		gameMode = (GameModes) (int) PhotonNetwork.room.CustomProperties["gmod"];
	}

	void Start() {
		if ( gameMode == GameModes.TeamDeathMatch ) {
			int red = 0, blue = 0;
			foreach ( PhotonPlayer p in PhotonNetwork.otherPlayers ) {
				if ( p.GetTeam() == PunTeams.Team.red ) red++;
				else if ( p.GetTeam() == PunTeams.Team.blue ) blue++;
			}
			PhotonNetwork.player.SetTeam( blue < red ? PunTeams.Team.blue : PunTeams.Team.red );
		} else {
			PhotonNetwork.player.SetTeam( PunTeams.Team.none );
		}

		GameObject[] points = GameObject.FindGameObjectsWithTag( "respawnPoint" );
		Vector3 spawnPos = points[Random.Range( 0, points.Length )].transform.position;
		GameObject.Find( "Player" ).transform.position = spawnPos;
		PhotonNetwork.Instantiate( playerPrefab.name, spawnPos, Quaternion.identity, 0 );

		if ( gameMode == GameModes.Zombies && PhotonNetwork.isMasterClient ) {
			Vector3 c = level ? level.position : Vector3.zero;
			GameObject.Find( "scriptHolder" ).GetComponent<spawner>().spawnInRoom( (int) c.x, (int) c.z );
		}
	}

	void OnLeftRoom() {
		// The pause view is kept across scenes: drop it so the next match starts with a fresh one.
		if ( ORUI.ORUIManager.IsViewControllerTypePresent<PauseViewController>() ) Destroy( PauseViewController.Instance.gameObject );
		PhotonNetwork.LoadLevel( 0 );
	}
}
