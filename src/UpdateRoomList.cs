/*
 * Fills a scrollable list with one button per Photon room, showing the room's name, player count
 * and level sprite, and joins the room whose button is clicked. Each enable or Refresh destroys
 * the earlier buttons before rebuilding the list, and OnDisable removes the join handlers.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpdateRoomList : MonoBehaviour {

	RoomInfo[] rooms;
	public GameObject loadingSprite;
	private List<GameObject> buttons = new List<GameObject>();
	/// <summary>
	/// Running y cursor that drops by ySpacing before each button is placed, so with 2.0 and 1.25
	/// the rooms land at 0.75, -0.5 and -1.75.
	/// </summary>
	public float yStartPos = 2.0f;
	public float ySpacing = 1.25f;

	private void OnEnable() {
		if (!DataHolder.initialized) {
			DataHolder.Init();
		}
		ResetButtons();
		loadingSprite.SetActive(true);
		Init();
	}

	private void OnDisable() {
		if (buttons.Count > 0) {
			foreach (GameObject button in buttons) {
				button.GetComponent<tk2dUIItem>().OnClickUIItem -= JoinRoom;
			}
		}
	}

	public void Refresh() {
		ResetButtons();
		loadingSprite.SetActive(true);
		Init();
	}

	private void Init() {

		print("roomlist length: " + PhotonNetwork.GetRoomList().Length);

		// The warning appears only outside the lobby when there are no cached rooms, and the
		// loading sprite stays visible in that case.
		if (!PhotonNetwork.insideLobby && PhotonNetwork.GetRoomList().Length == 0) {
			new WarningWindow("There are no rooms to join currently try to create one instead or try to refresh a bit later");
			loadingSprite.SetActive(true);

		} else {
			loadingSprite.SetActive(false);
			rooms = PhotonNetwork.GetRoomList();
			Debug.Log("Fetching roomlist, found " + PhotonNetwork.GetRoomList().Length + " Rooms");
		
			for (int i = 0; i < rooms.Length; i++){
				GameObject newButton = Instantiate(Resources.Load("RoomButtonPrefab")) as GameObject;
				newButton.transform.parent = transform;
				// The button takes the room's name, which JoinRoom later passes to
				// NetworkMenu.JoinRoom.
				newButton.name = rooms[i].name;
				buttons.Add(newButton);
				
				newButton.transform.Find("RoomName").GetComponent<tk2dTextMesh>().text = rooms[i].name;
				newButton.transform.Find("roominfo").GetComponent<tk2dTextMesh>().text = rooms[i].playerCount+"/"+rooms[i].maxPlayers + " hunters";
				
				if (rooms[i].customProperties["level"] == null) {
					print ("room prop is nil");
				}
				// A level property of 3, for example, selects the sprite "level03".
				newButton.transform.Find("level").GetComponent<tk2dSprite>().SetSprite("level0"+rooms[i].customProperties["level"]);
				
				// buttons[i] is the new button here only because ResetButtons emptied the list
				// before Init ran.
				buttons[i].GetComponent<tk2dUIItem>().OnClickUIItem += JoinRoom;
				
				yStartPos -= ySpacing;
				newButton.transform.localPosition = new Vector3(-1.5f, yStartPos, 0);
			}
			
			//set contentlength for scrollable
			transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength = transform.parent.GetComponent<tk2dUIScrollableArea>().MeasureContentLength() + 0.25f;
		}
	}

	void JoinRoom(tk2dUIItem obj) {
		NetworkMenu.JoinRoom(obj.name);
	}

	void ResetButtons(){
		if (buttons.Count > 0){
			foreach(GameObject button in buttons) {
				Destroy(button);
			}
			
			// The cursor goes back to its starting height so the rebuilt list begins at the top
			// again.
			yStartPos = 2.0f;
			buttons.Clear();
			buttons.TrimExcess();
			Debug.Log("Buttons resetted Button list length and capacity: " + buttons.Count + " " + buttons.Capacity);
		}
	}

}
