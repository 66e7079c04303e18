// Stand-in for Photon PUN's players, teams, rooms, lobbies and ExitGames' Hashtable (in-process).
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using UnityEngine;

public class PhotonPlayer
{
	public readonly bool isLocal;
	internal PhotonPlayer(int id, string nickName, bool local) { ID = id; NickName = nickName; isLocal = local; }
	public int ID { get; private set; }
	public string NickName { get; set; }
	public string name { get { return NickName; } set { NickName = value; } }
	public bool isMasterClient { get { Room r = PhotonNetwork.room; return r != null && r.masterClientId == ID && r.players.Contains(this); } }
	public Hashtable CustomProperties { get; private set; } = new Hashtable();

	public void SetCustomProperties(Hashtable propertiesToSet)
	{
		if (propertiesToSet == null) return;
		CustomProperties.Merge(propertiesToSet);
		if (PhotonNetwork.room != null) PhotonNetwork.Notify("OnPhotonPlayerPropertiesChanged", new object[] { this, propertiesToSet });
	}

	public static PhotonPlayer Find(int ID)
	{
		Room r = PhotonNetwork.room;
		if (r != null) return r.players.FirstOrDefault(p => p.ID == ID);
		return ID == PhotonNetwork.player.ID ? PhotonNetwork.player : null;
	}

	public override string ToString() { return string.Format("#{0:00} '{1}'", ID, NickName); }
}

public class PunTeams : MonoBehaviour
{
	public enum Team : byte { none, red, blue }
}

public static class TeamExtensions
{
	public static PunTeams.Team GetTeam(this PhotonPlayer player)
	{
		object t = player.CustomProperties["team"];
		return t == null ? PunTeams.Team.none : (PunTeams.Team)(byte)t;
	}

	public static void SetTeam(this PhotonPlayer player, PunTeams.Team team)
	{
		player.SetCustomProperties(new Hashtable { { "team", (byte)team } });
	}
}

public enum LobbyType : byte { Default = 0, SqlLobby = 2, AsyncRandomLobby = 3 }

public class TypedLobby
{
	public string Name;
	public LobbyType Type;
	public static readonly TypedLobby Default = new TypedLobby();
	public TypedLobby() { }
	public TypedLobby(string name, LobbyType type) { Name = name; Type = type; }
	internal bool Is(TypedLobby other) { return (Name ?? "") == (other.Name ?? "") && Type == other.Type; }
}

public class RoomOptions
{
	public byte MaxPlayers;
	public bool IsVisible = true;
	public bool IsOpen = true;
	public Hashtable CustomRoomProperties;
	/// <summary>
	/// Rooms from GetRoomList are these same objects, so all custom properties show in the lobby;
	/// PUN lists only these keys there.
	/// </summary>
	public string[] CustomRoomPropertiesForLobby = new string[0];
}

public class RoomInfo
{
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal readonly TypedLobby lobby;
	internal int masterClientId;

	internal RoomInfo(string roomName, RoomOptions options, TypedLobby typedLobby)
	{
		Name = roomName;
		lobby = typedLobby;
		MaxPlayers = options.MaxPlayers;
		IsOpen = options.IsOpen;
		IsVisible = options.IsVisible;
		CustomProperties = new Hashtable();
		if (options.CustomRoomProperties != null) CustomProperties.Merge(options.CustomRoomProperties);
	}

	public string Name { get; private set; }
	public string name { get { return Name; } }
	public int PlayerCount { get { return players.Count; } }
	public int playerCount { get { return PlayerCount; } }
	public byte MaxPlayers { get; private set; }
	public int maxPlayers { get { return MaxPlayers; } }
	public bool IsOpen { get; protected set; }
	public bool IsVisible { get; protected set; }
	public Hashtable CustomProperties { get; private set; }
	public Hashtable customProperties { get { return CustomProperties; } }
	internal bool full { get { return MaxPlayers > 0 && PlayerCount >= MaxPlayers; } }

	internal void Join(PhotonPlayer p)
	{
		players.Add(p);
		if (players.Count == 1) masterClientId = p.ID;
	}
}

public class Room : RoomInfo
{
	/// <summary>
	/// Has no setters for IsOpen, IsVisible or MaxPlayers and no SetCustomProperties, unlike PUN's
	/// Room, so game code cannot close, hide or change a room.
	/// </summary>
	internal Room(string roomName, RoomOptions options, TypedLobby typedLobby) : base(roomName, options, typedLobby) { }
}

namespace ExitGames.Client.Photon
{
	// A missing key reads as null; foreach yields DictionaryEntry, as Photon's Hashtable does.
	public class Hashtable : Dictionary<object, object>
	{
		public new object this[object key]
		{
			get { object v; TryGetValue(key, out v); return v; }
			set { base[key] = value; }
		}

		public new IEnumerator<System.Collections.DictionaryEntry> GetEnumerator()
		{
			foreach (KeyValuePair<object, object> kv in (Dictionary<object, object>)this)
				yield return new System.Collections.DictionaryEntry(kv.Key, kv.Value);
		}

		internal void Merge(Hashtable changes)
		{
			foreach (KeyValuePair<object, object> kv in (Dictionary<object, object>)changes)
				if (kv.Value == null) Remove(kv.Key); else base[kv.Key] = kv.Value;
		}
	}
}
