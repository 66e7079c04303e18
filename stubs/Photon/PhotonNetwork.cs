// Stand-in for Photon PUN's PhotonNetwork (in-process, like offline mode): operations go to
// PhotonServer; their results and callbacks arrive on the next frame, as the cloud's replies would.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class PhotonNetwork
{
	public delegate void EventCallback(byte eventCode, object content, int senderId);
	public static EventCallback OnEventCall;
	/// <summary>
	/// Keeps ID 1 in and out of rooms, where PUN gives the local player -1 until a room assigns its
	/// actor number.
	/// </summary>
	public static readonly PhotonPlayer player = new PhotonPlayer(1, "", true);
	public static bool connected { get; private set; }
	public static bool insideLobby { get; private set; }
	public static TypedLobby lobby { get; private set; } = TypedLobby.Default;
	public static Room room { get; private set; }
	public static string playerName { get { return player.NickName; } set { player.NickName = value; } }
	public static bool isMasterClient { get { return player.isMasterClient; } }
	public static PhotonPlayer[] playerList { get { return room == null ? new PhotonPlayer[0] : room.players.ToArray(); } }
	public static PhotonPlayer[] otherPlayers { get { return playerList.Where(p => !p.isLocal).ToArray(); } }
	public static int countOfPlayers { get { return connected ? PhotonServer.players.Count + 1 : 0; } }
	public static int countOfRooms { get { return connected ? PhotonServer.rooms.Count : 0; } }

	internal static readonly List<PhotonView> views = new List<PhotonView>();
	static readonly List<Action> pending = new List<Action>();
	static int lastViewId;

	static PhotonNetwork() { EngineHost.FrameTick += Tick; }

	static void Tick()
	{
		Action[] now = pending.ToArray();
		pending.Clear();
		foreach (Action a in now) a();
		if (room == null || room.PlayerCount < 2) return;
		// Runs every frame, on every MonoBehaviour of each active view this client owns that has
		// the method, and what is written goes nowhere; PUN writes 10 times a second by default,
		// to a view's observed components only.
		foreach (PhotonView v in views.ToArray())
			if (v && v.isMine && v.gameObject.activeInHierarchy)
				foreach (MonoBehaviour mb in v.GetComponents<MonoBehaviour>())
					Call(mb, "OnPhotonSerializeView", new PhotonStream(true, null), new PhotonMessageInfo(player, v));
	}

	internal static void Notify(string callback, object arg = null) { pending.Add(() => Send(callback, arg)); }

	static void Send(string callback, object arg = null)
	{
		foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			if (mb) Engine.Call(mb, callback, arg);
	}

	// Calls the first method of that name taking at most args.Length of the arguments.
	static void Call(object target, string method, params object[] args)
	{
		MethodInfo m = Methods(target.GetType()).FirstOrDefault(x => x.Name == method && x.GetParameters().Length <= args.Length);
		if (m == null) return;
		try { m.Invoke(target, args.Take(m.GetParameters().Length).ToArray()); }
		catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
	}

	internal static IEnumerable<MethodInfo> Methods(Type t)
	{
		for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				yield return m;
	}

	internal static int NewViewID(int owner) { return owner * 1000 + ++lastViewId; }

	public static bool ConnectUsingSettings(string gameVersion)
	{
		if (connected) return false;
		pending.Add(() => { connected = true; Send("OnConnectedToMaster"); EnterLobby(TypedLobby.Default); });
		return true;
	}

	static void EnterLobby(TypedLobby typedLobby)
	{
		lobby = typedLobby == null || string.IsNullOrEmpty(typedLobby.Name) ? TypedLobby.Default : typedLobby;
		insideLobby = true;
		Send("OnJoinedLobby");
		Send("OnReceivedRoomListUpdate");
	}

	public static bool JoinLobby() { return JoinLobby(null); }
	public static bool JoinLobby(TypedLobby typedLobby)
	{
		if (!connected || room != null) return false;
		pending.Add(() => EnterLobby(typedLobby));
		return true;
	}

	public static RoomInfo[] GetRoomList()
	{
		if (!insideLobby) return new RoomInfo[0];
		return PhotonServer.rooms.Values.Where(r => r.IsVisible && r.lobby.Is(lobby)).ToArray<RoomInfo>();
	}

	static void Enter(Room r)
	{
		r.Join(player);
		room = r;
		insideLobby = false;
	}

	public static bool CreateRoom(string roomName, RoomOptions roomOptions, TypedLobby typedLobby)
	{
		roomName = roomName ?? Guid.NewGuid().ToString();
		if (!connected || room != null || PhotonServer.rooms.ContainsKey(roomName)) return false;
		Room r = new Room(roomName, roomOptions ?? new RoomOptions(), typedLobby ?? lobby);
		pending.Add(() =>
		{
			PhotonServer.rooms.Add(roomName, r);
			Enter(r);
			Send("OnCreatedRoom");
			Send("OnJoinedRoom");
		});
		return true;
	}

	public static bool JoinRoom(string roomName)
	{
		if (!connected || room != null) return false;
		pending.Add(() =>
		{
			Room r;
			PhotonServer.rooms.TryGetValue(roomName ?? "", out r);
			short code = r == null ? (short)32758 : !r.IsOpen ? (short)32764 : r.full ? (short)32765 : (short)0;
			if (code != 0) Send("OnPhotonJoinRoomFailed", new object[] { code, code == 32758 ? "Game does not exist" : code == 32764 ? "Game closed" : "Game full" });
			else { Enter(r); Send("OnJoinedRoom"); }
		});
		return true;
	}

	public static bool JoinRandomRoom()
	{
		if (!connected || room != null) return false;
		pending.Add(() =>
		{
			Room r = PhotonServer.rooms.Values.FirstOrDefault(x => x.IsOpen && x.IsVisible && !x.full && x.lobby.Is(lobby));
			if (r == null) Send("OnPhotonRandomJoinFailed", new object[] { (short)32760, "No match found" });
			else { Enter(r); Send("OnJoinedRoom"); }
		});
		return true;
	}

	public static bool LeaveRoom()
	{
		if (room == null) return false;
		pending.Add(() =>
		{
			Room r = room;
			if (r == null) return;
			room = null;
			r.players.Remove(player);
			if (r.PlayerCount == 0) PhotonServer.rooms.Remove(r.Name);
			else if (r.masterClientId == player.ID) r.masterClientId = r.players.Min(p => p.ID);
			Send("OnLeftRoom");
			EnterLobby(lobby);
		});
		return true;
	}

	/// <summary>
	/// group and data are ignored here, so no instantiation data reaches the copy, unlike PUN.
	/// </summary>
	public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data = null)
	{
		return Spawn(prefabName, position, rotation, player.ID);
	}

	public static GameObject InstantiateSceneObject(string prefabName, Vector3 position, Quaternion rotation, byte group, object[] data)
	{
		if (isMasterClient) return Spawn(prefabName, position, rotation, 0);
		Debug.LogError("Failed to InstantiateSceneObject prefab: " + prefabName + ". Client is not the MasterClient in this room.");
		return null;
	}

	// Like PUN: the prefab's views get the new ids and owner while it is copied, so Awake sees them.
	static GameObject Spawn(string prefabName, Vector3 position, Quaternion rotation, int owner)
	{
		GameObject prefab = room == null ? null : Resources.Load<GameObject>(prefabName);
		if (prefab == null)
		{
			Debug.LogError("Failed to Instantiate prefab: " + prefabName + (room == null ? ". Client should be in a room." : ". Verify the Prefab is in a Resources folder."));
			return null;
		}
		// Adds a PhotonView to the loaded prefab when it has none, where PUN refuses to
		// instantiate a prefab without one and logs an error.
		if (prefab.GetComponent<PhotonView>() == null) prefab.AddComponent<PhotonView>();
		PhotonView[] pvs = prefab.GetComponentsInChildren<PhotonView>(true);
		foreach (PhotonView v in pvs) { v.viewID = NewViewID(owner); v.ownerId = owner; }
		GameObject go = UnityEngine.Object.Instantiate(prefab, position, rotation);
		foreach (PhotonView v in pvs) v.viewID = v.ownerId = 0;
		return go;
	}

	public static void Destroy(GameObject targetGo)
	{
		PhotonView v = targetGo ? targetGo.GetComponent<PhotonView>() : null;
		if (v && (v.isMine || isMasterClient)) UnityEngine.Object.Destroy(targetGo);
		else Debug.LogError("Failed to 'network-remove' GameObject " + targetGo + ": it has no PhotonView or this client does not control it.");
	}

	public static void LoadLevel(int levelNumber) { SceneManager.LoadScene(levelNumber); }
	public static void LoadLevel(string levelName) { SceneManager.LoadScene(levelName); }
}
