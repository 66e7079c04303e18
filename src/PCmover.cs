using UnityEngine;

/// <summary>
/// Marker on the UFPS player that playerScript looks up.
/// </summary>
public class PCmover : MonoBehaviour {
}
