// Menu part of the achievements: the manager exists and is parsed from the start (as a first scene
// would hold it), Achievements opens the list, Progress the counters (ZALVITIAProgress). The popup
// slides in by its animator; `show` marks it "shown" while the animator's "Start" is on.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static bool popupDescribed;

	static partial void MenuAchievements()
	{
		ZALVITIAAchievementManager manager = ZALVITIAAchievementManager.Instance;
		if (ZALVITIAAchievementManager.Achievements.Count == 0) manager.SendMessage("ParseAchievements");
		if (!popupDescribed)
		{
			popupDescribed = true;
			UIHost.ExtraDescribe += go => go.GetComponent<ZALVITIAAchievementStatusElement>() && go.GetComponent<Animator>().GetBool("Start") ? "shown" : null;
		}
		Btn("Achievements", Canvas, -500, -230, () => ZALVITIAAchievementViewController.Instance.PresentViewController());
		GameObject view = UI("ProgressView", Canvas, 0, 0, 600, 500, typeof(Image));
		string[] stats = { "ZombiesKilled", "PlayersKilled", "WeaponsUnlocked", "SkinsUnlocked", null, "MatchesPlayed", "GoldCollected", "GoldSpent" };
		var values = new Text[stats.Length];
		for (int i = 0; i < stats.Length; i++)
			if (stats[i] != null) values[i] = Txt(stats[i], view.transform, 0, 200 - i * 50);
		view.AddComponent<ZALVITIAProgress>().statValues = values;
		Btn("Close", view.transform, 250, 220, () => view.SetActive(false));
		view.SetActive(false);
		Btn("Progress", Canvas, -300, -230, () => view.SetActive(true));
	}
}
