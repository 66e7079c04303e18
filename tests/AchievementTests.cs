/*
 * Checks achievements two ways: a scripted run of the game through Host.Run whose printed show
 * lines are matched, and in-process tests that set the counters and step frames directly. The
 * scripted run buys in the shop, unlocks the first weapon and checks the popup, the points label
 * and the saved file; a second run on the same data folder checks that they survive a restart.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static EngineInProcess;

public class AchievementTests
{
	/// <summary>
	/// One JSON file per bundled achievement; the tests take the file count as the number of
	/// achievements.
	/// </summary>
	public static readonly string Bundled = Path.Combine(AppContext.BaseDirectory, "Resources", "Achievements");

	[Fact]
	public void UnlockingTheFirstWeaponShowsThePopupAndSavesTheAchievementAndPoints()
	{
		string[] files = Directory.GetFiles(Bundled);
		// Reads each pointValue with a regex that needs exactly one space after the colon; files
		// worth 10 and 20 would give 30, printed as 0/30 before anything is earned.
		int total = files.Sum(f => int.Parse(Regex.Match(File.ReadAllText(f), @"""pointValue"": (\d+)").Groups[1].Value));
		string data = Host.NewDataDir();
		// Opens the achievement list and waits two frames before printing it; both runs end with
		// it so each output holds every element.
		const string list = "click Canvas/Achievements\nframes 2\nshow ZALVITIAAchievementViewController(Clone)\n";
		string run = Host.Run("show Canvas/Points\nclick Canvas/Achievements\nclick ZALVITIAAchievementViewController(Clone)/Close\nclick Canvas/Shop\ntest approve-purchase\nclick ShopViewController(Clone)/Content/StoreButton\n"
			+ "click AlertViewController(Clone)/Buttons/Button\nclick ShopViewController(Clone)/Close\nclick Canvas/Inventory\nframes 2\n"
			+ "click InventoryViewController(Clone)/Lists/Weapons/Content/MenuInvetoryItemPrefab(Clone)[1]/Unlock\nclick AlertViewController(Clone)/Buttons/Button(Clone)\n"
			+ "show ZALVITIAAchievementManager(Clone)\nshow Canvas/Points\nwait 2.6\nshow ZALVITIAAchievementManager(Clone)\nwait 1.3\n"
			+ "click InventoryViewController(Clone)/Close\n" + list + "click Canvas/Progress\nshow Canvas/ProgressView", data, driver: true).Replace("\r", "");
		Assert.Contains("Canvas/Points = 0/" + total + "\n", run);
		// popup[1] is what follows the first show of the manager and popup[2] everything after the
		// second, printed 2.6 seconds later, when the popup must be hidden.
		string[] popup = run.Split("ZALVITIAAchievementManager(Clone)\n");
		Assert.Contains("Canvas/Status = shown\n", popup[1]);
		Assert.Contains("Canvas/Status/Title = Upgrader\n", popup[1]);
		Assert.Contains("Canvas/Status/AchievementValue = 10\n", popup[1]);
		Assert.DoesNotContain("shown", popup[2]);
		Assert.Contains("Canvas/Points = 10/" + total + "\n", run);
		Assert.Contains("WeaponsUnlocked = 1\n", run);
		Assert.Contains("GoldSpent = 100\n", run);
		Assert.False(SavedLocked(data, "Upgrader"));
		string restart = Host.Run("show Canvas/Points\n" + list, data).Replace("\r", "");
		Assert.Contains("Canvas/Points = 10/" + total + "\n", restart);
		foreach (string output in new[] { run, restart })
		{
			// One Title line per file, a Locked icon on all but the earned Upgrader, and the
			// pre-earned text for each other achievement.
			Assert.Equal(files.Length, Regex.Matches(output, @"Element[^/]*/Title = ").Count);
			Assert.Equal(files.Length - 1, Regex.Matches(output, @"/achievementIcon = Locked").Count);
			Assert.Contains("/Description = You unlocked your first weapon.\n", output);
			foreach (string f in files.Where(f => !f.EndsWith("Upgrader.json")))
				Assert.Contains("/Description = " + Newtonsoft.Json.JsonConvert.DeserializeObject<AchievementDataModel>(File.ReadAllText(f)).preEarnedDescription + "\n", output);
		}
	}

	public static bool SavedLocked(string dir, string name)
	{
		// Reads the saved copy under ZALVITIAAchievements in the data folder; File.ReadAllText
		// throws if it is not there.
		return Newtonsoft.Json.JsonConvert.DeserializeObject<AchievementDataModel>(File.ReadAllText(Path.Combine(dir, "ZALVITIAAchievements", name + ".json"))).isLocked;
	}
}

// In-process: the engine's static state is shared with nothing running beside these; each starts
// its own data folder and resets the manager's achievements there.
[Collection("Engine in-process")]
public class AchievementRuleTests
{
	/// <summary>
	/// Points the engine at a new data folder and clears PlayerPrefs before the singleton is
	/// touched, runs one frame, then resets the achievements so each test starts from the reset
	/// state.
	/// </summary>
	static ZALVITIAAchievementManager Fresh(out string dir)
	{
		dir = Host.NewDataDir();
		EngineHost.SetPaths(AppContext.BaseDirectory, dir);
		PlayerPrefs.DeleteAll();
		ZALVITIAAchievementManager manager = ZALVITIAAchievementManager.Instance;
		EngineHost.RunFrame();
		manager.ResetAchievements();
		return manager;
	}

	static bool Shown(ZALVITIAAchievementManager m) { return m.statusUpdatePrefab.GetComponent<Animator>().GetBool("Start"); }

	static string Title(ZALVITIAAchievementManager m) { return m.statusUpdatePrefab.transform.Find("Title").GetComponent<UnityEngine.UI.Text>().text; }

	[Fact]
	public void OnlyExactThresholdsTriggerAndTwoAtOnceShowOneAfterTheOther()
	{
		ZALVITIAAchievementManager manager = Fresh(out string dir);
		// Jumping from 9 to 11 passes over 10 without equalling it, so no popup appears.
		DataHolder.ZombiesKilled = 9;
		DataHolder.ZombiesKilled = 11;
		EngineHost.RunFrame();
		Assert.False(Shown(manager));
		// Two thresholds reached in one frame: the first popup shows while Upgrader waits, still
		// locked in its saved file, and is shown and saved unlocked only once the first popup's
		// time has passed.
		DataHolder.ZombiesKilled = 10;
		DataHolder.WeaponsUnlocked = 1;
		EngineHost.RunFrame();
		Assert.Equal("Zombie Hunter Pupil", Title(manager));
		Assert.True(AchievementTests.SavedLocked(dir, "Upgrader"));
		Wait(3.8f);
		Assert.True(Shown(manager));
		Assert.Equal("Upgrader", Title(manager));
		Assert.False(AchievementTests.SavedLocked(dir, "Upgrader"));
		Assert.Equal(20, DataHolder.AchievementPoints);
		Wait(3.8f);
		Assert.False(Shown(manager));
		Assert.Equal(Directory.GetFiles(AchievementTests.Bundled).Length, ZALVITIAAchievementManager.Achievements.Count);
	}

	[Fact]
	public void ARepeatableAchievementStaysLockedButIsSaved()
	{
		EngineHost.SetPaths(AppContext.BaseDirectory, Host.NewDataDir());
		var data = new AchievementDataModel { referenceName = "Daily Hunt", isLocked = true, isHidden = true, achievableMoreThanOnce = true };
		// A repeatable achievement keeps isLocked true but is still written, under its reference
		// name without the space.
		data.UnlockAchievement();
		Assert.True(data.isLocked);
		Assert.True(AchievementTests.SavedLocked(Application.persistentDataPath, "DailyHunt"));
	}

	[Fact]
	public void AnUnlockedAchievementWithoutAnImageShowsItsTextAndNoIcon()
	{
		EngineHost.SetPaths(AppContext.BaseDirectory, Host.NewDataDir());
		GameObject view = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("ZALVITIAAchievementViewController"));
		ZALVITIAAchievementElement element = view.GetComponentInChildren<ZALVITIAAchievementElement>(true);
		element.InitWithData(new AchievementDataModel { referenceName = "No Icon", isLocked = false, earnedDescription = "Done." });
		Assert.Equal("Done.", element.transform.Find("Description").GetComponent<UnityEngine.UI.Text>().text);
		Assert.Null(element.transform.Find("IconBackground/Mask/achievementIcon").GetComponent<UnityEngine.UI.Image>().sprite);
		UnityEngine.Object.Destroy(view);
	}
}
