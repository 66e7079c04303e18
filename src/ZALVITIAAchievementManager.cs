using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ORUI;
using System.IO;
using System;
using System.Linq;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class ZALVITIAAchievementManager : ORSingletonBase<ZALVITIAAchievementManager>
{
	public override string ResourceName{
		get {
			return "ZALVITIAAchievementManager";
		}
	}

	public enum AchievementType 
	{
		None, 
		FirstBlood, 
		ZombieHunterPupil, 
		ZombieHunterPadawan, 
		ZombieHunterWarrior, 
		ZombieHunterMaster, 
		ZombieHunterNinja, 
		DesignedToKill, 
		WardrobeMaster, 
		SkinCollector, 
		UniqueArsenal, 
		LegendaryGear, 
		Upgrader, 
		WeaponStash, 
		UpgradeFreak, 
		UpgradeManiac, 
		PvPRookie, 
		PvPMaster, 
		PvPGod,
		CoinCollector,
		ProLooter,
		MasterLooter
	}

	public static List<AchievementDataModel> Achievements = new List<AchievementDataModel> ();

	Dictionary<string, AchievementDataModel> achievementDictionary = new Dictionary<string, AchievementDataModel>();

	Animator animator;
	Canvas achievementUpdateCanvas;
	Queue<AchievementType> achievementqueue = new Queue<AchievementType>();

	public const string directoryName = "ZALVITIAAchievements";

	public ZALVITIAAchievementStatusElement statusUpdatePrefab;

	AchievementDataModel currentAchievementData;

	bool isAlreadyActive;

	public static event System.Action<AchievementDataModel> EAchievementUnlocked;

	// Use this for initialization
	void Start()
	{
		animator = transform.GetComponentInChildren<Animator>();

		achievementUpdateCanvas = transform.GetComponentInChildren<Canvas> ();

		achievementUpdateCanvas.enabled = true;

		ParseAchievements ();

		CrossReferenceIntegratedAchievements ();
	}

	/// <summary>
	/// On first run the bundled data is written to disk and the method calls itself once, so later
	/// loads always come from the saved files.
	/// </summary>
	void ParseAchievements()
	{
		achievementDictionary = new Dictionary<string, AchievementDataModel>();
		Achievements.Clear();

		if (Directory.Exists(Application.persistentDataPath + "/" + directoryName)) 
		{
			//load achievement files from inside this folder
			string path = Application.persistentDataPath + "/" + directoryName;

			string[] fileArray = Directory.GetFiles(path);

			for (int i = 0; i < fileArray.Length; ++i)
			{
				AchievementDataModel data = Newtonsoft.Json.JsonConvert.DeserializeObject<AchievementDataModel>(File.ReadAllText(fileArray[i]));


				// Keys drop spaces so they match AchievementType names; a duplicate reference name
				// throws on Add.
				achievementDictionary.Add(data.referenceName.Replace(" ", string.Empty), data);

				Achievements.Add(data);
			}
		}
		else 
		{
			//parse them from resources folder
			TextAsset[] bundle = Resources.LoadAll<TextAsset> ("Achievements");
			for (int i = 0; i < bundle.Length; ++i) 
			{
				AchievementDataModel data = Newtonsoft.Json.JsonConvert.DeserializeObject<AchievementDataModel> (bundle [i].text);

				data.SerializeData ();
			}
			ParseAchievements ();
		}
	}

	public void ResetAchievements()
	{
		if (Directory.Exists(Application.persistentDataPath + "/" + directoryName)) 
		{
			Directory.Delete(Application.persistentDataPath + "/" + directoryName, true);
		}

		ParseAchievements ();
	}

	// this will fire the achievement no matter what,
	public void TriggerAchievement(AchievementType type)
	{
		if (type == AchievementType.None) { return; }

		if (!achievementqueue.Contains(type))
		{
			achievementqueue.Enqueue(type);
		}
		if (!isAlreadyActive) 
		{
			isAlreadyActive = true;
			AchievementType achieve = achievementqueue.Dequeue();
		

			// set is locked to false for the data
			AchievementDataModel data = achievementDictionary[achieve.ToString()];
			data.UnlockAchievement ();
			// Points are added on every trigger, so a repeatable achievement adds them again each
			// time.
			DataHolder.AchievementPoints += data.pointValue;

			statusUpdatePrefab.InitWithData(data);

			statusUpdatePrefab.PlayAnimation (2.5f, StatusAnimationDoneCallback);

			currentAchievementData = data;
		}
	}

	/// <summary>
	/// Runs after the popup's show and hide delays; clearing isAlreadyActive before the next
	/// trigger lets the queued achievement start.
	/// </summary>
	void StatusAnimationDoneCallback()
	{
		Debug.LogWarning ("StatusAnimationDoneCallback called");
		//unlock the achievement inside integrated services
		//if it's not an editor
		TryTriggeringIntegratedAchievement (currentAchievementData);

		if (EAchievementUnlocked != null) { EAchievementUnlocked (currentAchievementData); }

		isAlreadyActive = false;

		if (achievementqueue.Count > 0)
		{
			//trigger achievement if another one was waiting
			TriggerAchievement(achievementqueue.Dequeue());
		}
	}

	public void ShowNativeAchievementsUI()
	{
		// In the editor this returns without showing anything; on device it authenticates first
		// and then calls itself again.
		if (!Social.localUser.authenticated || Application.isEditor) 
		{
			if (Application.isEditor) { return; }

			Social.localUser.Authenticate ((bool success) => {
				if (success) 
				{
					Debug.Log ("Game Center - User successfully authenticated");
					ShowNativeAchievementsUI();
				} 
				else 
				{
					Debug.Log ("Game Center - User authentication failed or canceled");
					return;
				}
			});
		} 
		else 
		{
			Social.ShowAchievementsUI ();
		}
	}

	/// <summary>
	/// Tries to trigger a native platform (Game center, Play stations achievement too)
	/// </summary>
	/// <param name="achievementdata">Achievement data.</param>
	void TryTriggeringIntegratedAchievement(AchievementDataModel achievementdata)
	{
		// Reports 100 percent progress, which completes the achievement on the platform.
		if (!Social.localUser.authenticated || Application.isEditor) { return; }

		Debug.Log ("inside authenticated: " + Social.localUser.authenticated);

		Social.ReportProgress (achievementdata.achievementId, 100, (bool success) => {
			if (success) 
			{
				Debug.Log ("Achievement successfully reported to social platform");
			} 
			else 
			{
				Debug.Log ("Achievement failed to report to the current social platform!");
			}
		});
	}

	/// <summary>
	/// Method must be called on first inits so that you can show certain authenticated achievements to the player
	/// </summary>
	void CrossReferenceIntegratedAchievements()
	{
		if (!Social.localUser.authenticated) { return; }
		//gamecenter or google play will not unlock locked achievement twice. If this is the case we'll reinterpret the data
		//to the user in case he deleted his achievements when he started up the game.
		Social.LoadAchievements ((IAchievement[] onlineAchievements) => 
		{
			if (onlineAchievements.Length > 0) 
			{
				Debug.Log ("Found " + onlineAchievements.Length + " online achievements");

				foreach (var item in onlineAchievements) 
				{
					foreach (KeyValuePair<string, AchievementDataModel> ach in achievementDictionary) 
					{
						if (ach.Value.achievementId == item.id) 
						{
							//should unlock it to the player locally
							if (item.completed && ach.Value.isLocked) 
							{
								ach.Value.UnlockAchievement ();
							}
							//should unlock it online
							else if (!ach.Value.isLocked && !item.completed) 
							{
								Social.ReportProgress (ach.Value.achievementId, 100, null);
							}
						}
					}
				}
			}
		});
	}


}
