// Host-facing helper (not Unity API): what the example host's click, type, drag and show commands do to UI objects.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public static class UIHost
	{
		// Other stand-ins (tk2d, TextMesh, Renderer) add their own: a click handler returns true when it handled the object,
		// a describer returns non-null.
		public static event Func<GameObject, bool> ExtraClick;
		public static event Func<GameObject, string> ExtraDescribe;

		public static void Click(GameObject go)
		{
			var b = go.GetComponent<Button>();
			if (b) { if (b.isActiveAndEnabled && b.interactable) b.onClick.Invoke(); return; }
			var t = go.GetComponent<Toggle>();
			if (t) { if (t.isActiveAndEnabled && t.interactable) t.isOn = true; return; }
			if (ExtraClick != null)
				foreach (Func<GameObject, bool> f in ExtraClick.GetInvocationList()) if (f(go)) return;
			Debug.LogWarning("click: nothing clickable on " + go.name);
		}

		public static void Type(GameObject go, string text)
		{
			var f = go.GetComponent<InputField>();
			if (!f) { Debug.LogWarning("type: no InputField on " + go.name); return; }
			f.text = text;
			f.onEndEdit.Invoke(f.text);
		}

		public static void PointerDown(GameObject go, Vector2 pos) { Pointer(go, pos, EventTriggerType.PointerDown); }
		public static void PointerUp(GameObject go, Vector2 pos) { Pointer(go, pos, EventTriggerType.PointerUp); }

		// Like Unity's event dispatch: the nearest object upward from go that has an EventTrigger gets the event.
		static void Pointer(GameObject go, Vector2 pos, EventTriggerType type)
		{
			var e = new PointerEventData(EventSystem.current) { position = pos, pressPosition = pos };
			e.pointerCurrentRaycast = e.pointerPressRaycast = new RaycastResult { gameObject = go, screenPosition = pos };
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				EventTrigger[] trs = t.GetComponents<EventTrigger>();
				if (trs.Length == 0) continue;
				foreach (EventTrigger tr in trs)
					if (tr.isActiveAndEnabled)
						foreach (EventTrigger.Entry en in tr.triggers.ToArray()) if (en.eventID == type) en.callback.Invoke(e);
				return;
			}
		}

		public static string Describe(GameObject go)
		{
			var t = go.GetComponent<Text>();
			if (t) return t.enabled ? t.text : null;
			var f = go.GetComponent<InputField>();
			if (f) return f.text;
			var g = go.GetComponent<Toggle>();
			if (g) return g.isOn ? "on" : "off";
			var i = go.GetComponent<Image>();
			if (i) return i.enabled && i.sprite ? i.sprite.name : null;
			if (ExtraDescribe != null)
				foreach (Func<GameObject, string> d in ExtraDescribe.GetInvocationList()) { string s = d(go); if (s != null) return s; }
			return null;
		}
	}
}
