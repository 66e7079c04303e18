// Stand-in for Unity's UnityEngine.EventSystems (UI raycasts, pointer data, EventTrigger) and RectTransformUtility.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position, pressPosition, delta;
		public RaycastResult pointerCurrentRaycast, pointerPressRaycast;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public struct RaycastResult
	{
		public GameObject gameObject;
		public Vector2 screenPosition;
	}

	public class EventSystem : MonoBehaviour
	{
		static EventSystem s_Current;
		public static EventSystem current
		{
			get
			{
				if (!s_Current) s_Current = FindObjectOfType<EventSystem>();
				// A missing EventSystem is created here, while Unity's current is null when the
				// scene has none.
				if (!s_Current) s_Current = new GameObject("EventSystem").AddComponent<EventSystem>();
				return s_Current;
			}
		}

		// Every active, enabled raycast-target Graphic whose rect (centred on its position, sizeDelta
		// times lossy scale) holds the point; front-most (drawn last) first.
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			foreach (GameObject root in SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects())
				Walk(root.transform, eventData.position, raycastResults);
			raycastResults.Reverse();
		}

		static void Walk(Transform t, Vector2 p, List<RaycastResult> hits)
		{
			if (!t.gameObject.activeInHierarchy) return;
			foreach (Graphic g in t.GetComponents<Graphic>())
			{
				RectTransform rt = g.rectTransform;
				if (!g.enabled || !g.raycastTarget || rt == null) continue;
				Vector3 c = rt.position, s = rt.lossyScale;
				if (Math.Abs(p.x - c.x) <= Math.Abs(rt.sizeDelta.x * s.x) / 2 && Math.Abs(p.y - c.y) <= Math.Abs(rt.sizeDelta.y * s.y) / 2)
					hits.Add(new RaycastResult { gameObject = t.gameObject, screenPosition = p });
			}
			for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), p, hits);
		}
	}

	public enum EventTriggerType
	{
		PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected,
		Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel
	}

	/// <summary>
	/// Nothing here dispatches the entries, unlike Unity's EventTrigger, which runs each matching
	/// entry's callback when its pointer or selection event arrives.
	/// </summary>
	public class EventTrigger : MonoBehaviour
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> triggers = new List<Entry>();
	}
}

namespace UnityEngine
{
	public static class RectTransformUtility
	{
		// Screen and world points map 1:1 (overlay canvas), so the camera is not used.
		public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
		{
			Vector3 l = rect.InverseTransformPoint(new Vector3(screenPoint.x, screenPoint.y, rect.position.z));
			localPoint = new Vector2(l.x, l.y);
			return true;
		}
	}
}
