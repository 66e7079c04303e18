// Host-facing, not PUN API: the stand-in Photon cloud that PhotonNetwork talks to. It holds the
// rooms (each in its lobby) and the other devices' players; the host and tests add those here.
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public static class PhotonServer
{
	internal static readonly Dictionary<string, Room> rooms = new Dictionary<string, Room>();
	internal static readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	static int lastId = 1;

	static PhotonPlayer NewPlayer(string name)
	{
		PhotonPlayer p = new PhotonPlayer(++lastId, name ?? "Player" + lastId, false);
		players.Add(p);
		return p;
	}

	// Another device creates a visible open room (as the game does: 6 players, "mapID" and "gmod")
	// in the local client's current lobby.
	public static Room AddRemoteRoom(string name, int mapId, int gmod)
	{
		RoomOptions o = new RoomOptions { MaxPlayers = 6, CustomRoomProperties = new Hashtable { { "mapID", mapId }, { "gmod", gmod } } };
		Room r = new Room(name, o, PhotonNetwork.lobby);
		rooms.Add(name, r);
		r.Join(NewPlayer(null));
		if (PhotonNetwork.insideLobby) PhotonNetwork.Notify("OnReceivedRoomListUpdate");
		return r;
	}

	// Another device joins the room the local client is in.
	public static PhotonPlayer AddRemotePlayer(string name)
	{
		Room r = PhotonNetwork.room;
		if (r == null) throw new InvalidOperationException("The local client is not in a room.");
		PhotonPlayer p = NewPlayer(name);
		r.Join(p);
		PhotonNetwork.Notify("OnPhotonPlayerConnected", p);
		return p;
	}
}
