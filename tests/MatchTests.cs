using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;
using static EngineInProcess;

public class MatchTests
{
	const string Create = "click Canvas/Play\nclick CreateGameViewController(Clone)/Modes/{0}\ntype CreateGameViewController(Clone)/RoomName Arena\nclick CreateGameViewController(Clone)/Create\nframes 5\n";
	const string Pause = "PauseViewController(Clone)/";

	static string Room(string mode) { return string.Format(Create, mode); }

	[Fact]
	public void CreatedRoomLoadsLevelWithAvatarScoreAndCoins()
	{
		string data = Host.NewDataDir();
		string o = Host.Run(Room("DeathMatch") + "show\nclick RootUI/MainPanel/Pause\nshow " + Pause + "Single", data);
		string name = Regex.Match(o, @"NetworkPlayer\(Clone\)\d+/Name = (Player\d+)").Groups[1].Value;
		Assert.Matches(@"\nPlayer/NetworkPlayer\(Clone\)\d+/Body\n", o);
		Assert.Contains("Player/FPSCamera/1Axe\n", o);
		Assert.Contains("RootUI/MainPanel/Score = SCORE - 0\n", o);
		Assert.Contains("RootUI/MainPanel/TeamScore/Blue = 0\nRootUI/MainPanel/TeamScore/Red = 0\n", o);
		Assert.Equal(20, Regex.Matches(o, @"\nCoin\(Clone\)\n").Count);
		Assert.Contains(Pause + "Single/Players/Names/Label(Clone) = " + name + "\n", o);
		Assert.Contains(Pause + "Single/Players/Kills/Label(Clone) = 0\n", o);
		Assert.Contains(Pause + "Single/Players/Gold/Label(Clone) = 0\n", o);
		Assert.Matches("\"MatchesPlayed\": 1", File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")));
	}

	[Fact]
	public void PauseListsTeamsResumesAndTheClockEndsTheMatchOnce()
	{
		string o = Host.Run(Room("TeamDeathMatch") + "remote-player Bob\nremote-player Ann\n"
			+ "click RootUI/MainPanel/Pause\nclick " + Pause + "Resume\nshow " + Pause + "Title\n"
			+ "click RootUI/MainPanel/Pause\nshow " + Pause + "Team\nclick " + Pause + "Resume\n"
			+ "wait 300\nshow " + Pause.TrimEnd('/') + "\nshow AlertViewController(Clone)/Body\n"
			+ "click AlertViewController(Clone)/Buttons/Button\nwait 1\nshow AlertViewController(Clone)/Body\nshow RootUI/MainPanel/TimeLeft\n"
			+ "click " + Pause + "Leave\nframes 3\nshow Canvas/Play", Host.NewDataDir());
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
		Assert.Single(Regex.Matches(parts[1], "AlertViewController\\(Clone\\)/Body = Tie\n"));
		Assert.Contains("RootUI/MainPanel/TimeLeft = 0:00\n", parts[1]);
		Assert.Contains("Canvas/Play/Text = Play\n", parts[1]);
	}

	[Fact]
	public void JoinerTakesTheSmallerTeamAndDeathMatchEndsWithoutWinner()
	{
		string o = Host.Run("click Canvas/Play\nclick CreateGameViewController(Clone)/Modes/TeamDeathMatch\nremote-room Other 0 1\n"
			+ "click CreateGameViewController(Clone)/QuickPlay\nframes 5\nclick RootUI/MainPanel/Pause\nshow " + Pause + "Team\nclick " + Pause + "Leave\nframes 3\n"
			+ Room("DeathMatch") + "wait 300\nshow", Host.NewDataDir());
		Assert.Matches(@"Team/Red/Names/Label\(Clone\) = Player\d+\n", o);
		Assert.Matches(@"Team/Blue/Names/Label\(Clone\) = Player\d+\n", o);
		Assert.DoesNotContain("Red/Names/Label(Clone)[1]", o);
		Assert.Contains(Pause + "Title = GAME OVER\n", o);
		Assert.Matches(@"Single/Players/Names/Label\(Clone\) = Player\d+\n", o);
		Assert.DoesNotContain("AlertViewController(Clone)", o);
		// Sniper mode is turned off, which hides the team scores outside Team Death Match.
		Assert.DoesNotContain("RootUI/MainPanel/TeamScore", o);
		Assert.Contains("RootUI/MainPanel/TimeLeft = 0:00\n", o);
	}
}

[Xunit.Collection("Engine in-process")]
public class RankingTests : System.IDisposable
{
	public void Dispose() { PhotonNetwork.LeaveRoom(); Wait(0.05f); }

	[Fact]
	public void PauseRanksPlayersByKills()
	{
		Level(0);
		PhotonServer.AddRemotePlayer("Bob").SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "frag", 3 } });
		PhotonServer.AddRemotePlayer("Ann").SetCustomProperties(new ExitGames.Client.Photon.Hashtable { { "frag", 1 } });
		Wait(0.05f);
		PauseViewController.Instance.PresentViewController();
		Wait(0.05f);
		UnityEngine.Transform names = Program.Find("PauseViewController(Clone)/Single/Players/Names").transform, kills = names.parent.Find("Kills");
		Assert.Equal(new[] { "Bob", "Ann", PhotonNetwork.player.NickName }, Enumerable.Range(0, 3).Select(i => names.GetChild(i).GetComponent<UnityEngine.UI.Text>().text));
		Assert.Equal(new[] { "3", "1", "0" }, Enumerable.Range(0, 3).Select(i => kills.GetChild(i).GetComponent<UnityEngine.UI.Text>().text));
		PauseViewController.Instance.CloseViewController();
	}
}
