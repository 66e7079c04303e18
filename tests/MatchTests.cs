/*
 * Tests matches. MatchTests runs the built host with scripts that create a room, add remote
 * players, open the pause view and let the clock run out. RankingTests runs a level in this
 * process: it clears the zombies, walks the player over coins with the move pad, adds scored
 * players and checks the pause ranking and a jump after a respawn. RankingTests is in the "Engine
 * in-process" collection because it changes the engine's static state.
 */
using System.Linq;
using System.Reflection;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static EngineInProcess;

public class MatchTests
{
	/// <summary>
	/// The {0} slot takes a mode button name. "frames 5" gives the level time to load before the
	/// next command.
	/// </summary>
	const string Create = "click Canvas/Play\nclick CreateGameViewController(Clone)/Modes/{0}\ntype CreateGameViewController(Clone)/RoomName Arena\nclick CreateGameViewController(Clone)/Create\nframes 5\n";
	const string Pause = "PauseViewController(Clone)/";

	static string Room(string mode) { return string.Format(Create, mode); }

	[Fact]
	public void CreatedRoomLoadsLevelWithAvatarScoreAndCoins()
	{
		string data = Host.NewDataDir();
		string o = Host.Run(Room("DeathMatch") + "show\nclick RootUI/MainPanel/Pause\nshow " + Pause + "Single", data);
		// The local player's generated name is read from the output so that it can be matched in
		// the pause list.
		string name = Regex.Match(o, @"NetworkPlayer\(Clone\)\d+/Name = (Player\d+)").Groups[1].Value;
		Assert.Matches(@"\nPlayer/NetworkPlayer\(Clone\)\d+/Body\n", o);
		Assert.Contains("Player/FPSCamera/1Axe\n", o);
		Assert.Contains("RootUI/MainPanel/Score = SCORE - 0\n", o);
		Assert.Contains("RootUI/MainPanel/TeamScore/Blue = 0\nRootUI/MainPanel/TeamScore/Red = 0\n", o);
		// A newly created level holds 20 coins.
		Assert.Equal(20, Regex.Matches(o, @"\nCoin\(Clone\)\n").Count);
		Assert.Contains(Pause + "Single/Players/Names/Label(Clone) = " + name + "\n", o);
		Assert.Contains(Pause + "Single/Players/Kills/Label(Clone) = 0\n", o);
		Assert.Contains(Pause + "Single/Players/Gold/Label(Clone) = 0\n", o);
		// The count of played matches is saved to PlayerPrefs.json.
		Assert.Matches("\"MatchesPlayed\": 1", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
	}

	[Fact]
	public void PauseListsTeamsResumesAndTheClockEndsTheMatchOnce()
	{
		// Two remote players join before pause is opened twice. "wait 300" then runs the match
		// clock down to the end.
		string o = Host.Run(Room("TeamDeathMatch") + "remote-player Bob\nremote-player Ann\n"
			+ "click RootUI/MainPanel/Pause\nclick " + Pause + "Resume\nshow " + Pause + "Title\n"
			+ "click RootUI/MainPanel/Pause\nshow " + Pause + "Team\nclick " + Pause + "Resume\n"
			+ "wait 300\nshow " + Pause.TrimEnd('/') + "\nshow AlertViewController(Clone)/Body\n"
			+ "click AlertViewController(Clone)/Buttons/Button\nwait 1\nshow AlertViewController(Clone)/Body\nshow RootUI/MainPanel/TimeLeft\n"
			+ "click " + Pause + "Leave\nframes 3\nshow Canvas/Play", Host.NewDataDir());
		// Splitting on the GAME OVER title must give exactly two parts, so the title appears only
		// once. parts[0] holds everything before game over.
		string[] parts = o.Split(Pause + "Title = GAME OVER");
		Assert.Equal(2, parts.Length);
		// Resume closed the view; the second opening lists each player once, on the teams chosen on arrival.
		Assert.DoesNotContain(Pause + "Title = PAUSE", parts[0]);
		Assert.Matches(@"Team/Red/Names/Label\(Clone\) = Player\d+\n", parts[0]);
		Assert.Contains(Pause + "Team/Red/Names/Label(Clone)[1] = Ann\n", parts[0]);
		Assert.Contains(Pause + "Team/Blue/Names/Label(Clone) = Bob\n", parts[0]);
		Assert.DoesNotContain("Label(Clone)[2]", parts[0]);
		Assert.DoesNotContain("Blue/Names/Label(Clone)[1]", parts[0]);
		// Game over: no resume, a winner alert once, the clock stays at zero, leave goes to the menu.
		Assert.DoesNotContain(Pause + "Resume", parts[1]);
		// The Tie alert appears once even though a second Body print follows one second later.
		Assert.Single(Regex.Matches(parts[1], "AlertViewController\\(Clone\\)/Body = Tie\n"));
		Assert.Contains("RootUI/MainPanel/TimeLeft = 0:00\n", parts[1]);
		Assert.Contains("Canvas/Play/Text = Play\n", parts[1]);
	}

	[Fact]
	public void JoinerTakesTheSmallerTeamAndDeathMatchEndsWithoutWinner()
	{
		// QuickPlay joins the remote room. After leaving, a DeathMatch room is created and Alpha4
		// is pressed before the clock runs out.
		string o = Host.Run("click Canvas/Play\nclick CreateGameViewController(Clone)/Modes/TeamDeathMatch\nremote-room Other 0 1\n"
			+ "click CreateGameViewController(Clone)/QuickPlay\nframes 5\nclick RootUI/MainPanel/Pause\nshow " + Pause + "Team\nclick " + Pause + "Leave\nframes 3\n"
			+ Room("DeathMatch") + "key Alpha4\nwait 300\nshow", Host.NewDataDir());
		// Each team lists exactly one player.
		Assert.Matches(@"Team/Red/Names/Label\(Clone\) = Player\d+\n", o);
		Assert.Matches(@"Team/Blue/Names/Label\(Clone\) = Player\d+\n", o);
		Assert.DoesNotContain("Red/Names/Label(Clone)[1]", o);
		Assert.Contains(Pause + "Title = GAME OVER\n", o);
		Assert.Matches(@"Single/Players/Names/Label\(Clone\) = Player\d+\n", o);
		Assert.DoesNotContain("AlertViewController(Clone)", o);
		// With the sniper in hand, sniper mode is turned off, which hides the team scores outside Team Death Match.
		Assert.DoesNotContain("RootUI/MainPanel/TeamScore", o);
		Assert.Contains("RootUI/MainPanel/TimeLeft = 0:00\n", o);
	}
}

[Xunit.Collection("Engine in-process")]
public class RankingTests : System.IDisposable
{
	/// <summary>
	/// Leaving the room after each test lets the next Level call start outside any room.
	/// </summary>
	public void Dispose() { PhotonNetwork.LeaveRoom(); Wait(0.05f); }

	// Coins dropped above the arena land on the floor; walking over one with the move pad picks it up.
	[Fact]
	public void LandedCoinsArePickedUpByWalkingAndPauseRanksPlayersByKills()
	{
		Level(0);
		// With the zombies removed, nothing can kill the player while it walks to a coin.
		foreach (ZALVITIAZombieAI z in Object.FindObjectsOfType<ZALVITIAZombieAI>()) Object.Destroy(z.gameObject);
		// Seven seconds give the coins time to fall; each must then rest at height 0.
		Wait(7f);
		droppedObject[] coins = Object.FindObjectsOfType<droppedObject>();
		Assert.All(coins, c => Assert.Equal(0f, c.transform.position.y));
		Transform player = Scenes.Player.transform;
		droppedObject coin = coins.OrderBy(c => (c.transform.position - player.position).magnitude).First();
		int gold = DataHolder.Gold;
		Vector3 pad = Program.Find("RootUI/MainPanel/AnchorBottomLeft").transform.position;
		EngineHost.SetMousePosition(pad);
		EngineHost.SetMouseButton(0, true);
		Frames(1);
		// Each frame the pad is held 100 pixels from its centre, in the direction of the coin's x
		// and z. The loop stops when the destroyed coin compares as null, or after 600 frames.
		for (int i = 0; i < 600 && coin; i++)
		{
			Vector3 d = coin.transform.position - player.position;
			EngineHost.SetMousePosition(pad + new Vector3(d.x, d.z, 0f).normalized * 100f);
			Frames(1);
		}
		EngineHost.SetMouseButton(0, false);
		// Coins passed on the way may also be picked up, so any count from 1 to all is accepted.
		// Each coin adds exactly 1 Gold.
		int picked = coins.Length - Object.FindObjectsOfType<droppedObject>().Length;
		Assert.InRange(picked, 1, coins.Length);
		Assert.Equal(gold + picked, DataHolder.Gold);

		PhotonPlayer bob = PhotonServer.AddRemotePlayer("Bob");
		bob.SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "frag", 3 } });
		PhotonServer.AddRemotePlayer("Ann").SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "frag", 1 } });
		Wait(0.05f);
		PauseViewController.Instance.PresentViewController();
		Wait(0.05f);
		UnityEngine.Transform names = Program.Find("PauseViewController(Clone)/Single/Players/Names").transform, kills = names.parent.Find("Kills");
		// The list is sorted by frag, highest first: Bob with 3, Ann with 1, then the local player
		// with 0.
		Assert.Equal(new[] { "Bob", "Ann", PhotonNetwork.player.NickName }, Enumerable.Range(0, 3).Select(i => names.GetChild(i).GetComponent<UnityEngine.UI.Text>().text));
		Assert.Equal(new[] { "3", "1", "0" }, Enumerable.Range(0, 3).Select(i => kills.GetChild(i).GetComponent<UnityEngine.UI.Text>().text));
		PauseViewController.Instance.CloseViewController();

		// Killed by Bob and respawned just after a jump: the jump still ends.
		playerScript me = playerScript.Instance;
		// Bob deals 100 damage. The jump comes 2.9 seconds later, and the private isJumping field
		// must be clear one second after it.
		me.AiAttacks(100, bob.ID);
		Wait(2.9f);
		me.SetJumpOn();
		Wait(1f);
		Assert.False((bool)typeof(playerScript).GetField("isJumping", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(me));
	}
}
