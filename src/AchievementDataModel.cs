/*
 * Holds one achievement's display text, points and lock flags, and writes them as indented JSON to
 * a file in a folder under the persistent data path.
 */
using UnityEngine;
using System;
using System.IO;

public class AchievementDataModel
{
	public string image;
	public string referenceName;
	public string achievementId;
	public int pointValue;
	public bool isHidden;
	public bool achievableMoreThanOnce;
	public bool isLocked;
	public string preEarnedDescription;
	public string earnedDescription;

	public void SerializeData()
	{		
		string reference = referenceName;

		//cut out any spaces in the reference name
		reference = reference.Replace(" ", string.Empty);

		string jsonString = Newtonsoft.Json.JsonConvert.SerializeObject(this,Newtonsoft.Json.Formatting.Indented,new Newtonsoft.Json.JsonSerializerSettings());



		if (!Directory.Exists(Application.persistentDataPath + "/"+ZALVITIAAchievementManager.directoryName)) 
		{
			Directory.CreateDirectory (Application.persistentDataPath + "/"+ZALVITIAAchievementManager.directoryName);
		}

		// Spaces are stripped from the reference name, so "First Blood" is saved as
		// FirstBlood.json. The manager's loader keys its dictionary by the same stripped name.
		string path = Application.persistentDataPath + "/"+ZALVITIAAchievementManager.directoryName+"/" + reference + ".json";

		Debug.Log ("Achievement is saved to path : " +path);
		File.WriteAllText(path,jsonString,System.Text.Encoding.Default);
	}

	public void UnlockAchievement()
	{
		// Repeatable achievements keep their locked and hidden flags, but the file is rewritten on
		// every call.
		if (!achievableMoreThanOnce) 
		{
			isLocked = false;
			isHidden = false;
		}

		SerializeData ();
	}
}
