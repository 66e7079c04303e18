/*
 * Fills one row of the room browser from a Photon RoomInfo and joins that room on request. Init
 * must run before JoinGame, because JoinGame does nothing while no room info is stored.
 */
using System;
using System.Collections;
using ORUI;
using UnityEngine;
using UnityEngine.UI;

public class RoomListElement : MonoBehaviour {
	public Image mapIcon;
	public Text  mapNameLabel;
	public Text  gameModeLabel;
	public Text  roomNameLabel;
	public Text  activePlayersLabel;

	private MapListElement mapList;

	private RoomInfo m_rInfo;

	public void Init    ( RoomInfo info ) {
		m_rInfo = info;
		Debug.Log( "@MapListElement Init roominfo : " + info );
		Debug.Log( "@MapListElement Init roominfo customprops : " + info.CustomProperties.Count );
		// Logs every custom property of the room before the required keys are read.
		foreach ( DictionaryEntry entry in info.CustomProperties ) {
			Debug.Log( "Key: " + entry.Key );
			Debug.Log( "Value: " + entry.Value );
		}
		// Requires an int "mapID" property; the cast throws if the key is absent or holds another
		// type.
		int mapID = (int) info.CustomProperties["mapID"];


		switch ( mapID ) {

			case 0:
				mapNameLabel.text = "Fantasy";
				break;
			case 1:
				mapNameLabel.text = "Port";
				break;
			case 2:
				mapNameLabel.text = "Undead";
				break;
			case 3:
				mapNameLabel.text = "Racer";
				break;
			default:
				// Only map IDs 0 to 3 have names; any other ID throws before the icon and labels
				// are set.
				throw new ArgumentOutOfRangeException();
		}

		// The mapID also indexes the sprite array, so that array must hold at least as many
		// entries as named maps.
		mapIcon.sprite = FindGameViewController.Instance.mapSprites[mapID];
		gameModeLabel.text = ( (GameModes) (int) info.CustomProperties["gmod"] ).ToString();
		roomNameLabel.text = info.Name;
		// Shows current over maximum players, for example "3/8".
		activePlayersLabel.text = info.PlayerCount + "/" + info.MaxPlayers;
	}

	public void JoinGame    () {
		if ( m_rInfo != null && PhotonNetwork.JoinRoom( m_rInfo.Name ) ) {
			Debug.Log( "Successfully joined room : " + m_rInfo.Name );
			// The loading view is shown only when JoinRoom reports that the join request was
			// accepted.
			NetworkMessageViewController.Instance.PresentViewController( "LOADING...", false );
		}
	}

}
