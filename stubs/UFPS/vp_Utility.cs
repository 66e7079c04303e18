// Stand-in for UFPS (vp_Utility): activation helpers.
using UnityEngine;

public static class vp_Utility
{
	public static bool IsActive(GameObject obj) { return obj.activeSelf; }
	public static void Activate(GameObject obj, bool activate = true) { obj.SetActive(activate); }
}
