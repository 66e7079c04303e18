/*
 * Each Damage call moves the object above the FPSCamera to world position (100, 0, 0).
 */
using UnityEngine;

public class otherLeverScript : MonoBehaviour {
	private GameObject player;
	public void Damage(float damage)
	{
		if (player == null)
		{
			player = GameObject.Find("FPSCamera").transform.parent.gameObject;
		}

		player.transform.position = new Vector3(100, 0,0);
	}
}
