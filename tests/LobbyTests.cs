/*
 * Tests lobby flows. One test drives the built host with scripts that add remote rooms and then
 * reads the printed tree and Player.log. The other test builds a NetworkMenu in this process and
 * calls its joins and the create view directly. Both cover choosing a mode, cleaning room names,
 * refused joins and how rooms get created.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ORUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static EngineInProcess;

[Collection("Engine in-process")]
public class LobbyTests
{
	/// <summary>
	/// F is the first room entry in the find-game list.
	/// </summary>
	const string V = "CreateGameViewController(Clone)/", F = "FindGameViewController(Clone)/Content/RoomListElement(Clone)";

	[Fact]
	public void PlayPicksModeAndMapFindsAndJoinsRoomsAndCreatesANamedRoom()
	{
		// Create is clicked with no room name, so the alert asks for one. Two remote rooms are
		// added before FindGame lists them.
		string o = Host.Run("click Canvas/Play\nframes 2\nshow " + V + "Modes\nclick " + V + "Modes/DeathMatch\nremote-room Arena 1 0\nremote-room Duel 3 1\n" +
			"click " + V + "Create\nshow AlertViewController(Clone)/Body\nclick AlertViewController(Clone)/Buttons/Button\nclick " + V + "FindGame\n" +
			"show FindGameViewController(Clone)\nwait 5\nshow " + V + "PlayersOnline\nclick Canvas/Rooms\nshow RoomList/Content/Duel\n" +
			"click " + F + "[1]\nshow Canvas", Host.NewDataDir());
		Assert.Contains(V + "Modes/Zombies = on\n", o);
		Assert.Contains("Body = Enter Game Name first!", o);
		Assert.Contains(F + "/Icon = Port\n" + F + "/Map = Port\n" + F + "/Mode = DeathMatch\n" + F + "/Room = Arena\n" + F + "/Players = 1/6\n", o);
		Assert.Contains(F + "[1]/Map = Racer\n" + F + "[1]/Mode = TeamDeathMatch\n" + F + "[1]/Room = Duel\n", o);
		Assert.Contains("PlayersOnline = Players Online: 3", o);
		Assert.Contains("RoomList/Content/Duel/roominfo = 1/6 hunters", o);
		// Joining the second list entry loads the Duel room's level.
		Assert.EndsWith("Duel/level = level0\n", o);

		string data = Host.NewDataDir();
		string step = "click " + V + "Next\nwait 0.3\n";
		// The typed name loses "#" and "!". QuickPlay with no open room alerts. Next is clicked
		// three times, then Previous twice. The second run checks that the menu remembers the last
		// mode.
		o = Host.Run("click Canvas/Play\nclick " + V + "Modes/TeamDeathMatch\ntype " + V + "RoomName My #Room!\nshow " + V + "RoomName\n" +
			"click " + V + "QuickPlay\nshow AlertViewController(Clone)/Body\nclick AlertViewController(Clone)/Buttons/Button\n" + step + step + step +
			"show " + V + "Next\nshow " + V + "Previous\nclick " + V + "Previous\nwait 0.3\nclick " + V + "Previous\nwait 0.3\nclick " + V + "Create\nshow Canvas\n" +
			"wait 2\nclick RootUI/MainPanel/Pause\nclick PauseViewController(Clone)/Leave\nframes 3\nclick Canvas/Play\nframes 2\nshow " + V + "Modes\n" +
			"click " + V + "Modes/Zombies\ntype " + V + "RoomName Bravo\nclick " + V + "Create", data);
		Assert.Contains("RoomName = My Room\n", o);
		Assert.Contains("Body = There is no open game to join, create one instead!", o);
		Assert.EndsWith("Previous\n" + V + "Modes\n" + V + "Modes/DeathMatch = off\n" + V + "Modes/TeamDeathMatch = on\n" + V + "Modes/Zombies = off\n", o);
		// After the third Next there is no Next button left to print.
		Assert.DoesNotContain(V + "Next", o);
		string log = File.ReadAllText(Path.Combine(data, "Player.log"));
		// The regex keeps the text after "currentMap: " and whole "Setting room" and "Created
		// Room" lines, and drops one trailing space. The map sequence follows the Next and
		// Previous clicks. The Zombies room is created closed and with an empty lobby name.
		Assert.Equal("Fantasy|Port|Undead|Racer|Undead|Port|Setting room open|Created Room in Team DeathMatch Lobby lobby|Setting room closed|Created Room in  lobby",
			string.Join("|", Regex.Matches(log, @"^(?:currentMap: |(?=Setting room|Created Room))(.*?) ?\r?$", RegexOptions.Multiline).Select(m => m.Groups[1].Value)));
	}

	static string Alert()
	{
		// The alert is closed after its body is read, so the next join starts with no alert
		// present.
		string body = ORAlertViewController.Instance.textBody.text;
		ORAlertViewController.Instance.CloseViewController();
		return body;
	}

	[Fact]
	public void LobbySetsTheModeZombiesRoomsAreHiddenAndClosedAndFullOrMissingRoomsCannotBeJoined()
	{
		EngineHost.SetPaths(AppContext.BaseDirectory, Host.NewDataDir());
		// Scenes are registered at build indices 1 to 4 so that a created room's map can load.
		for (int i = 1; i <= 4; i++) EngineHost.RegisterScene(i, "Map" + i, () => { });
		PhotonNetwork.LeaveRoom();
		NetworkMenu menu = new GameObject("Menu", typeof(NetworkMenu)).GetComponent<NetworkMenu>();
		Frames(2);
		CreateGameViewController view = CreateGameViewController.Instance;
		// Each lobby join sets the mode that the create view shows the next time it is presented.
		foreach (var (join, mode) in new (Action, GameModes)[] { (menu.JoinTDMLobby, GameModes.TeamDeathMatch), (menu.JoinDMLobby, GameModes.DeathMatch), (menu.JoinDefLobby, GameModes.Zombies) })
		{
			join();
			Frames(1);
			view.PresentViewController();
			Assert.Equal(mode, view.CurrentGameMode);
			view.CloseViewController();
		}

		// A room with five added players refuses the joiner, and so does a name that has no room.
		Room full = PhotonServer.AddRemoteRoom("Full", 0, 0);
		for (int i = 0; i < 5; i++) PhotonServer.AddRemotePlayer(null, full);
		foreach (string name in new[] { "Full", "Missing" })
		{
			NetworkMenu.JoinRoom(name);
			// The message view shows at once and is gone one frame later, with only the alert
			// left.
			Assert.True(ORUIManager.IsViewControllerTypePresent<NetworkMessageViewController>());
			Frames(1);
			Assert.False(ORUIManager.IsViewControllerTypePresent<NetworkMessageViewController>());
			Assert.Equal("Could not join the game, it may be full or closed.", Alert());
			Assert.Null(PhotonNetwork.room);
		}

		view.PresentViewController();
		Frames(2);
		// "Horde!" is cleaned to "Horde" before the room is created.
		view.SetInputName("Horde!");
		view.OpenCreateGame();
		Frames(1);
		Room room = PhotonNetwork.room;
		Assert.Equal("Horde", room.Name);
		Assert.False(room.IsOpen || room.IsVisible);
		Assert.Equal((int)GameModes.Zombies, room.CustomProperties["gmod"]);
		// The loaded scene's build index is mapID + 1, matching scenes registered from index 1.
		Assert.Equal((int)room.CustomProperties["mapID"] + 1, SceneManager.GetActiveScene().buildIndex);
		PhotonNetwork.LeaveRoom();
		Frames(1);
	}
}
