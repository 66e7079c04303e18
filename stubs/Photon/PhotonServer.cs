// Host-facing, not PUN API: the stand-in Photon cloud that PhotonNetwork talks to. It holds the
// rooms (each in its lobby) and the other devices' players; the host and tests add those here.
using System;
using System.Collections.Generic;
using System.Linq;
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
		AddRemotePlayer(null, r);
		if (PhotonNetwork.insideLobby) PhotonNetwork.Notify("OnReceivedRoomListUpdate");
		return r;
	}

	// Another device joins the given room, else the room the local client is in.
	public static PhotonPlayer AddRemotePlayer(string name, Room room = null)
	{
		Room r = room ?? PhotonNetwork.room;
		if (r == null) throw new InvalidOperationException("The local client is not in a room.");
		PhotonPlayer p = NewPlayer(name);
		// As that device's game sets them on entering the level: its score entries and, in Team
		// Death Match (gmod 1), the smaller team.
		p.CustomProperties.Merge(new Hashtable { { "frag", 0 }, { "name", p.NickName }, { "gold", 0 } });
		if (r.CustomProperties["gmod"] is int g && g == 1)
		{
			int red = r.players.Count(o => o.GetTeam() == PunTeams.Team.red), blue = r.players.Count(o => o.GetTeam() == PunTeams.Team.blue);
			p.CustomProperties["team"] = (byte)(blue < red ? PunTeams.Team.blue : PunTeams.Team.red);
		}
		r.Join(p);
		if (r == PhotonNetwork.room) PhotonNetwork.Notify("OnPhotonPlayerConnected", p);
		return p;
	}
}
