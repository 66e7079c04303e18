using ORUI;
using UnityEngine;

/// <summary>
/// On the menu's "Menu" object: connects to Photon, switches lobbies per game mode and loads the
/// room's map (level mapID + 1) once a room is joined.
/// </summary>
public class NetworkMenu : MonoBehaviour {

	void Start() {
		PhotonNetwork.playerName = DataHolder.PlayerName;
		if ( !PhotonNetwork.connected ) {
			PhotonNetwork.ConnectUsingSettings( "1.0" );
		}
	}

	public void JoinDMLobby() {
		PhotonNetwork.JoinLobby( new TypedLobby( "Free-For-All Lobby", LobbyType.Default ) );
	}

	public void JoinTDMLobby() {
		PhotonNetwork.JoinLobby( new TypedLobby( "Team DeathMatch Lobby", LobbyType.Default ) );
	}

	public void JoinDefLobby() {
		PhotonNetwork.JoinLobby( TypedLobby.Default );
	}

	public static void JoinRoom( string roomName ) {
		NetworkMessageViewController.Instance.PresentViewController( "LOADING...", false );
		PhotonNetwork.JoinRoom( roomName );
	}

	// Views loaded from Resources are kept across scenes: close the menu's before the level loads.
	public static void Close<T>() where T : ORUIViewController<T> {
		if ( ORUIManager.IsViewControllerTypePresent<T>() ) ORUIViewController<T>.Instance.CloseViewController( false );
	}

	void OnJoinedRoom() {
		Close<NetworkMessageViewController>();
		Close<FindGameViewController>();
		Close<CreateGameViewController>();
		PhotonNetwork.LoadLevel( (int) PhotonNetwork.room.CustomProperties["mapID"] + 1 );
	}

	void OnPhotonJoinRoomFailed( object[] codeAndMsg ) {
		JoinFailed( "Could not join the game, it may be full or closed." );
	}

	void OnPhotonRandomJoinFailed( object[] codeAndMsg ) {
		JoinFailed( "There is no open game to join, create one instead!" );
	}

	void JoinFailed( string message ) {
		Close<NetworkMessageViewController>();
		ORAlertViewController.Instance.PresentAlertView( message );
	}
}
