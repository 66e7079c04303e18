using UnityEngine;

public class alwaysFaceCamera : MonoBehaviour {

	private GameObject playerCam;

	// Update is called once per frame
	void Update() {
		// Looked up by name again whenever the cached reference is null.
		if ( playerCam == null ) {
			playerCam = GameObject.Find( "FPSCamera" );
		}
		transform.LookAt( playerCam.transform );
	}
}
