using ORUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists the rooms of the current lobby, one RoomListElement each; its button joins the room.
/// </summary>
public class FindGameViewController : ORUIViewController<FindGameViewController> {
	public Sprite[]        mapSprites;
	public RoomListElement roomElementPrefab;
	public Transform       content;

	protected override void OnViewControllerOpened() {
		base.OnViewControllerOpened();
		foreach ( Transform child in content ) {
			Destroy( child.gameObject );
		}
		foreach ( RoomInfo info in PhotonNetwork.GetRoomList() ) {
			RoomListElement element = Instantiate( roomElementPrefab );
			element.transform.SetParent( content, false );
			element.gameObject.SetActive( true );
			element.Init( info );
			element.GetComponent<Button>().onClick.AddListener( element.JoinGame );
		}
	}
}
