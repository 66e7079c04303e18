/*
 * Fills a scroll view with one row per entry in the manager's static Achievements list, keyed by
 * reference name. On each unlock event it refreshes that row and tints it green. It listens only
 * while enabled.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using ORUI;

public class ZALVITIAAchievementTableView : MonoBehaviour 
{
	public ZALVITIAAchievementElement elementPrefab;
	RectTransform contentContainer;
	ScrollRect scrollview;

	public Dictionary<string,ZALVITIAAchievementElement> elementDict = new Dictionary<string, ZALVITIAAchievementElement> ();

	public Color[] rowColors = new Color[2];

	void OnDisable()
	{
		ZALVITIAAchievementManager.EAchievementUnlocked -= RefreshList;
	}

	void OnEnable()
	{
		scrollview = GetComponent<ScrollRect> ();
		contentContainer = scrollview.content;

		ZALVITIAAchievementManager.EAchievementUnlocked += RefreshList;
	}

	void Start ()
	{
		InitList ();
	}

	void RefreshList (AchievementDataModel data)
	{
		// The lookup uses the unstripped reference name, matching the InitList keys, and an
		// unknown name throws.
		elementDict [data.referenceName].InitWithData (data);
		elementDict [data.referenceName].elementBackground.color = Color.green;
	}

	public void InitList ()
	{
		elementDict = new Dictionary<string, ZALVITIAAchievementElement> ();

		for (int i = 0; i < ZALVITIAAchievementManager.Achievements.Count; ++i) 
		{
			GameObject go;

			// The prefab object in the scene becomes the first row, and each further row is a copy
			// of it.
			if (i == 0) 
			{
				go = elementPrefab.gameObject;
			} 
			else 
			{
				go = GameObject.Instantiate (elementPrefab.gameObject);
			}

			var element = go.GetComponent<ZALVITIAAchievementElement> ();

			element.InitWithData (ZALVITIAAchievementManager.Achievements [i]);
			// Duplicate reference names make Add throw.
			elementDict.Add (ZALVITIAAchievementManager.Achievements [i].referenceName, element);
			go.transform.SetParent (contentContainer, false);
		}
	}

}
