using UnityEngine;

/// <summary>
/// A map in the create-game carousel; mapID is stored in the room's "mapID" property.
/// </summary>
public class MapListElement : MonoBehaviour {
	public int mapID;
}
