/*
 * Each Damage call flips the sign of the z scale; the damage value is ignored.
 */
using UnityEngine;

public class leverScript : MonoBehaviour {

	public void Damage(float damage)
	{
		transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, -transform.localScale.z);
	}
}
