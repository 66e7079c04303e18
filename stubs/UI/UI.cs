// Stand-in for Unity UI (UnityEngine.UI): graphics, controls and the grid layout the game uses.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
		public bool raycastTarget = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public ToggleGroup group;
		[SerializeField] bool m_IsOn;

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				if (value && group) group.NotifyToggleOn(this);
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ToggleGroup : MonoBehaviour
	{
		// The other active toggles of this group turn off.
		public void NotifyToggleOn(Toggle on)
		{
			foreach (Toggle t in FindObjectsOfType<Toggle>()) if (t != on && t.group == this) t.isOn = false;
		}
	}

	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		[SerializeField] string m_Text = "";

		public string text
		{
			get { return m_Text; }
			set
			{
				value = value ?? "";
				if (m_Text == value) return;
				m_Text = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ScrollRect : MonoBehaviour
	{
		public RectTransform content;
	}

	// Lays its active children out in one row, each cellSize big, on enable and every LateUpdate.
	public class GridLayoutGroup : MonoBehaviour
	{
		public Vector2 cellSize = new Vector2(100, 100);
		public Vector2 spacing;

		void OnEnable() { SetLayoutHorizontal(); }
		void LateUpdate() { SetLayoutHorizontal(); }
		/// <summary>
		/// Unity's GridLayoutGroup wraps cells into rows and columns and applies padding,
		/// alignment, start corner and constraint. This stub never wraps and ignores all of these.
		/// With cellSize.x 100 and spacing.x 10, the third active child sits at x 220 however wide
		/// the parent is.
		/// </summary>
		public void SetLayoutHorizontal()
		{
			int i = 0;
			foreach (Transform c in transform)
			{
				var rt = c as RectTransform;
				if (rt == null || !c.gameObject.activeSelf) continue;
				rt.sizeDelta = cellSize;
				rt.anchoredPosition = new Vector2(i++ * (cellSize.x + spacing.x), 0);
			}
		}
	}
}
