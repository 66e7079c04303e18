using UnityEngine;

/// <summary>
/// Uses ZALVITIATutorial's step handling unchanged. Start and Update do nothing.
/// </summary>
public class ZALVITIAInventoryTutorial : ZALVITIATutorial
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
