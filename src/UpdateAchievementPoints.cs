/*
 * Shows achievement points as "earned/total" in the Text component on this object, updating on
 * each earned-points event while enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateAchievementPoints : MonoBehaviour
{
	private Text label;

	private void OnDisable()
	{
		// Removing the handler added in OnEnable keeps enable/disable cycles from stacking
		// duplicate subscriptions.
		DataHolder.EAchievementPointsEarned -= OnAchievementPointsEarned;
	}

	private void OnEnable()
	{
		label = transform.GetComponent<Text>();
		label.text = DataHolder.AchievementPoints + "/" + DataHolder.AchievementPointsTotal;
		DataHolder.EAchievementPointsEarned += OnAchievementPointsEarned;
	}

	private void OnAchievementPointsEarned(int points)
	{
		label.text = points + "/" + DataHolder.AchievementPointsTotal;
	}
}
