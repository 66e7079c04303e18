/*
 * Spins the object about its vertical axis, 3 degrees each physics step.
 */
using UnityEngine;

public class rotation : MonoBehaviour {
	private float  rot = 0f;
	void  FixedUpdate ()
	{
		rot+= 3f;
		if (rot >= 360) {
			rot-=360;
		}
		transform.rotation= Quaternion.Euler( 0f , rot , 0f  );
	}
}
