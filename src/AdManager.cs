/*
 * Starts Unity Ads with the game id for the running platform, then shows ads on request. A
 * finished rewarded video adds 5 gold through DataHolder, while skipped or failed videos are only
 * logged.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using ORUI;

public class AdManager : ORSingletonBase<AdManager>
{
	public override string ResourceName
	{
		get
		{
			return "AdManager";
		}
	}

	string appID;
	string iosAdID = "YOUR_IOS_GAME_ID";
	string androidAdID = "YOUR_ANDROID_GAME_ID";

	// Use this for initialization
	void Start()
	{
		// Every platform other than iPhone, the editor included, gets the Android id.
		appID = Application.platform == RuntimePlatform.IPhonePlayer ? iosAdID : androidAdID;
		Advertisement.Initialize(appID);
	}

	void HandleShowResult(ShowResult result)
	{
		print("Ad Shown Result - " + result.ToString());

		switch (result)
		{
			case ShowResult.Finished:
				Debug.Log("Video completed. User rewarded " + 5 + "gold.");

				DataHolder.AddGold(5);
				break;
			case ShowResult.Skipped:
				Debug.LogWarning("Video was skipped.");
				break;
			case ShowResult.Failed:
				Debug.LogWarning("Video failed to show.");
				break;
		}
	}

	public void PlayIncentivizedAd()
	{
		print("@Incentivized is unity ad available? : " + Advertisement.IsReady("rewardedVideo"));

		// If no rewarded placement is ready, the player sees an alert and no ad is shown.
		if (Advertisement.IsReady("rewardedVideo"))
		{
			var options = new ShowOptions { resultCallback = HandleShowResult };
			Advertisement.Show("rewardedVideo", options);
		}
		else
		{
			ORAlertViewController.Instance.PresentAlertView("Sorry there is no ad available right now. Please try again a bit later!");
		}
	}

	public void ShowAd()
	{
		// Plain ads are shown only when ready and carry no result callback or reward.
		if (Advertisement.IsReady())
		{
			Advertisement.Show();
		}
	}
}
