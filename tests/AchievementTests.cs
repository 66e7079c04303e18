using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[CollectionDefinition("Engine in-process", DisableParallelization = true)]
public class EngineInProcess { }

// The in-process tests share the engine's static state with nothing running beside them; each
// starts its own data folder and resets the manager's achievements there.
[Collection("Engine in-process")]
public class AchievementTests
{
	static readonly string Bundled = Path.Combine(AppContext.BaseDirectory, "Resources", "Achievements");

	[Fact]
	public void MenuShowsThePointsTotalEveryLockedAchievementAndTheCounters()
	{
		string[] files = Directory.GetFiles(Bundled);
		int total = files.Sum(f => int.Parse(Regex.Match(File.ReadAllText(f), @"""pointValue"": (\d+)").Groups[1].Value));
		string output = Host.Run("click Canvas/Achievements\nframes 2\nshow ZALVITIAAchievementViewController(Clone)\nclick Canvas/Progress\nshow Canvas", Host.NewDataDir());
		Assert.Contains("Canvas/Points = 0/" + total, output);
		Assert.Equal(files.Length, Regex.Matches(output, @"/Title = ").Count);
		Assert.Equal(files.Length, Regex.Matches(output, @"/achievementIcon = Locked").Count);
		foreach (string f in files)
		{
			var data = Newtonsoft.Json.JsonConvert.DeserializeObject<AchievementDataModel>(File.ReadAllText(f));
			Assert.Equal(data.referenceName.Replace(" ", ""), Path.GetFileNameWithoutExtension(f));
			Assert.True(Enum.IsDefined(typeof(ZALVITIAAchievementManager.AchievementType), Path.GetFileNameWithoutExtension(f)));
			Assert.Contains("/Description = " + data.preEarnedDescription + "\n", output);
		}
		Assert.Contains("Canvas/ProgressView/ZombiesKilled = 0", output);
		Assert.Contains("Canvas/ProgressView/GoldSpent = 0", output);
	}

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

	static void Wait(float seconds) { for (float t = 0; t < seconds; t += Time.Frame) EngineHost.RunFrame(); }

	static bool Shown(ZALVITIAAchievementManager m) { return m.statusUpdatePrefab.GetComponent<Animator>().GetBool("Start"); }

	static string Title(ZALVITIAAchievementManager m) { return m.statusUpdatePrefab.transform.Find("Title").GetComponent<UnityEngine.UI.Text>().text; }

	static bool SavedLocked(string dir, string name)
	{
		return Newtonsoft.Json.JsonConvert.DeserializeObject<AchievementDataModel>(File.ReadAllText(Path.Combine(dir, "ZALVITIAAchievements", name + ".json"))).isLocked;
	}

	[Fact]
	public void TheFirstKillShowsThePopupUntilItsTimeAndSavesTheUnlockAndPoints()
	{
		ZALVITIAAchievementManager manager = Fresh(out string dir);
		AchievementDataModel unlocked = null;
		Action<AchievementDataModel> done = d => unlocked = d;
		ZALVITIAAchievementManager.EAchievementUnlocked += done;
		DataHolder.ZombiesKilled++;
		EngineHost.RunFrame();
		Assert.True(Shown(manager));
		Assert.Equal("First Blood", Title(manager));
		Assert.Equal("10", manager.statusUpdatePrefab.transform.Find("AchievementValue").GetComponent<UnityEngine.UI.Text>().text);
		Assert.False(SavedLocked(dir, "FirstBlood"));
		Assert.Equal(10, DataHolder.AchievementPoints);
		Wait(2.5f);
		Assert.False(Shown(manager));
		Assert.Null(unlocked);
		Wait(1.3f);
		ZALVITIAAchievementManager.EAchievementUnlocked -= done;
		Assert.Equal("First Blood", unlocked.referenceName);
	}

	[Fact]
	public void OnlyExactThresholdsTriggerAndTwoAtOnceShowOneAfterTheOther()
	{
		ZALVITIAAchievementManager manager = Fresh(out string dir);
		DataHolder.ZombiesKilled = 9;
		DataHolder.ZombiesKilled = 11;
		EngineHost.RunFrame();
		Assert.False(Shown(manager));
		DataHolder.ZombiesKilled = 10;
		DataHolder.WeaponsUnlocked = 1;
		EngineHost.RunFrame();
		Assert.Equal("Zombie Hunter Pupil", Title(manager));
		Assert.True(SavedLocked(dir, "Upgrader"));
		Wait(3.8f);
		Assert.True(Shown(manager));
		Assert.Equal("Upgrader", Title(manager));
		Assert.False(SavedLocked(dir, "Upgrader"));
		Assert.Equal(20, DataHolder.AchievementPoints);
		Wait(3.8f);
		Assert.False(Shown(manager));
		Assert.Equal(Directory.GetFiles(Bundled).Length, ZALVITIAAchievementManager.Achievements.Count);
	}

	[Fact]
	public void ARepeatableAchievementStaysLockedButIsSaved()
	{
		EngineHost.SetPaths(AppContext.BaseDirectory, Host.NewDataDir());
		var data = new AchievementDataModel { referenceName = "Daily Hunt", isLocked = true, isHidden = true, achievableMoreThanOnce = true };
		data.UnlockAchievement();
		Assert.True(data.isLocked);
		Assert.True(SavedLocked(Application.persistentDataPath, "DailyHunt"));
	}
}
