/*
 * At start, reads the Resources text asset Tips/tips as JSON holding a tips array, keeps that
 * list, and shows one random tip on the tk2d label.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class ZALVITIATips : MonoBehaviour 
{
	public struct TipsContainer
	{
		public List<string> tips { get; set; }
	}//eoclass
	
	public tk2dTextMesh tipsLabel;

	List<string> tips;

	void Start()
	{
		TextAsset content = Resources.Load<TextAsset>("Tips/tips");	

		Debug.Log(content.text);

		TipsContainer loadedTips =  JsonConvert.DeserializeObject<TipsContainer>(content.text);

		Debug.Log("tips length: " + loadedTips.tips.Count);

		this.tips = loadedTips.tips;

		tipsLabel.text = GetRandomTip();
	}

	public string GetRandomTip()
	{
		// The int form of Random.Range excludes the max, so five tips give an index from 0 to 4,
		// and an empty list throws.
		return tips[Random.Range(0, tips.Count)];
	}

	void Update()
	{
	}
}
