// Menu part of the lobby: Play opens the create-game view; Rooms shows the tk2d room list
// (UpdateRoomList), refreshed when it is already shown.
using UnityEngine;

public static partial class Scenes
{
	static partial void MenuLobby()
	{
		Btn("Play", Canvas, 300, -300, () => CreateGameViewController.Instance.PresentViewController());
		GameObject list = Obj("RoomList", null, typeof(tk2dUIScrollableArea));
		GameObject content = Obj("Content", list.transform);
		list.GetComponent<tk2dUIScrollableArea>().contentContainer = content;
		list.SetActive(false);
		UpdateRoomList rooms = content.AddComponent<UpdateRoomList>();
		rooms.loadingSprite = Obj("Loading", list.transform, typeof(tk2dSprite));
		Btn("Rooms", Canvas, 500, -300, () => { if (list.activeSelf) rooms.Refresh(); else list.SetActive(true); });
	}
}
