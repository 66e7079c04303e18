/*
 * Makes the object pulse forever by tweening its scale with DOTween. Each tween takes 0.5 s and
 * alternates between the starting scale and that scale times pulseAmount.
 */
using UnityEngine;
using DG.Tweening;

public class Pulse : MonoBehaviour {

	public float pulseAmount;
	Vector3 initialScale;
	// Use this for initialization
	void Start () {

		initialScale = transform.localScale;
		ScaleTo();
		
	
	}

	void ScaleTo()
	{
		// Each tween's completion starts the opposite tween, which forms an endless loop.
		transform.DOScale(initialScale * pulseAmount, 0.5f).OnComplete(ScaleBack);
	}

	void ScaleBack()
	{
		transform.DOScale(initialScale, 0.5f).OnComplete(ScaleTo);
	}
}
