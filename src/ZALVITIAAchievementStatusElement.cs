/*
 * A popup form of the achievement element that always shows the real icon and plays a timed show
 * and hide animation. It then runs one callback.
 */
using UnityEngine;
using System.Collections;

public class ZALVITIAAchievementStatusElement : ZALVITIAAchievementElement
{
	public delegate void StatusAnimationDidFinishCallback();

	Animator animator;
	StatusAnimationDidFinishCallback cachedcb;

	protected override void Start ()
	{
		base.Start ();

		animator = transform.GetComponent<Animator> ();
	}

	public override void InitWithData(AchievementDataModel data)
	{
		if (!componentsCached)
		{
			CacheComponents ();
		}

		// set the icon - decrypt the base64 image stored in the data 
		achievementIcon.sprite = DecryptBase64Image (data.image);
		// Unlike the list element, no " Points" suffix is added.
		achievementValue.text = data.pointValue.ToString();
		achievementValueBig.text = data.pointValue.ToString();

		if (data.isLocked) 
		{
			achievementDescriptionLabel.text = data.preEarnedDescription;
		} 
		else 
		{
			achievementDescriptionLabel.text = data.earnedDescription;
		}

		achievementTitleLabel.text = data.referenceName;

	}

	public void PlayAnimation(float duration, StatusAnimationDidFinishCallback callback)
	{
		// Stopping earlier coroutines means a new call replaces the pending callback, so the two
		// are never both fired.
		StopAllCoroutines();

		animator.SetBool ("Start", true);
		cachedcb = callback;
		Debug.LogWarning ("PlayAnimation 1 " + cachedcb);
		StartCoroutine (StopAnimationTimed (duration));
	}

	IEnumerator StopAnimationTimed (float duration)
	{
		// With the manager's 2.5 second duration, the popup stays up 2.5 seconds and the callback
		// fires 1.25 seconds later, 3.75 seconds in all.
		yield return new WaitForSeconds (duration);

		animator.SetBool("Start",false);

		yield return new WaitForSeconds (duration / 2f);	

		Debug.LogWarning ("StopAnimationTimed 1 " + cachedcb);
		if (cachedcb != null) 
		{
			cachedcb ();

			Debug.LogWarning ("StopAnimationTimed 2");
		}
	}
}
