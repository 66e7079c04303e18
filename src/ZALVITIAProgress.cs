/*
 * When enabled, copies lifetime counters from DataHolder into the statValues labels by fixed
 * index, so the array needs at least eight entries; index 4 is not written.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZALVITIAProgress : MonoBehaviour 
{
	public Text[] statValues;

	void OnEnable () 
	{
		statValues[0].text = DataHolder.ZombiesKilled.ToString();
		statValues[1].text = DataHolder.PlayersKilled.ToString();
		statValues[2].text = DataHolder.WeaponsUnlocked.ToString();
		statValues[3].text = DataHolder.SkinsUnlocked.ToString();
		statValues[5].text = DataHolder.MatchesPlayed.ToString();
		statValues[6].text = DataHolder.AllGoldCollected.ToString();
		statValues[7].text = DataHolder.GoldSpent.ToString();
	}//eomethod

}//eoclass ZALVITIAProgress
