/*
 * Damages whatever stays in this trigger with a Damage2 message of 0.1 sent upward after a 0.3
 * second wait. The isRunning flag lets only one delayed hit be pending.
 */
using UnityEngine;
using System.Collections;

public class DamageOnContact : MonoBehaviour {

	Transform t;
	bool isRunning;

	void OnTriggerEnter(Collider other)
	{
		// Only the latest collider is kept, so with several inside, the hit goes to the one seen
		// last.
		t = other.transform;

		if (!isRunning)
		{
			StartCoroutine(DamageWithDelay(0.3f));
		}
	}

	void OnTriggerStay(Collider other)
	{
		t = other.transform;

		if (!isRunning)
		{
			StartCoroutine(DamageWithDelay(0.3f));
		}
	}

	void OnTriggerExit()
	{
		isRunning = false;
		// Clearing the target makes a pending hit stop without damage.
		t = null;
	}

	IEnumerator DamageWithDelay (float delay) 
	{
		isRunning = true;

		yield return new WaitForSeconds (delay);

		//can be destroyed after delay, if we're dealing with arrow
		if (t == null || t.GetComponent<vp_PlayerDamageHandler>() == null || t.GetComponent<vp_PlayerDamageHandler>().m_CurrentHealth <= 0)
		{
			t = null;
			isRunning = false;
			yield break;
		}

		if (t != null)
		{
			t.SendMessageUpwards ("Damage2", 0.1f, SendMessageOptions.DontRequireReceiver);
		}

		isRunning = false;
	}
}
