/*
 * Polls Photon every frame and writes either the player count or the room count, chosen by
 * statType, into the attached tk2d text mesh.
 */
using UnityEngine;

public class UpdateOnlineStats : MonoBehaviour {

	[SerializeField]
	public OnlineStatType statType;
	private tk2dTextMesh text;

	// Use this for initialization
	private void OnEnable () {
		// The mesh is fetched on each enable, before any Update reads it.
		text = GetComponent<tk2dTextMesh>();
	
	}
	
	// Update is called once per frame
	private void Update () {
	
		switch(statType){
			case OnlineStatType.playersOnline:
				text.text = PhotonNetwork.countOfPlayers.ToString();
			break;
			
			case OnlineStatType.roomsAvailable:
				text.text = PhotonNetwork.countOfRooms.ToString();
			break;
		}
	}

	public enum OnlineStatType {
		playersOnline,
		roomsAvailable
	}
}
