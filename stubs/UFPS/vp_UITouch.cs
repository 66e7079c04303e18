// Stand-in for UFPS (mobile touch controls): a pad whose drag gives the move axes, and a button; both read the pointer.
using System;
using UnityEngine;

public class vp_UIControl : MonoBehaviour
{
	protected Vector2 Size { get { RectTransform r = transform as RectTransform; return r != null ? r.sizeDelta : Vector2.zero; } }

	protected bool PressedHere()
	{
		RectTransform r = transform as RectTransform;
		return Input.GetMouseButtonDown(0) && r != null && r.rect.Contains(Input.mousePosition - transform.position);
	}
}

public class vp_UITouchController : vp_UIControl
{
	bool m_Touching;
	Vector3 m_TouchStart;
	Vector2 m_Move;

	void Update()
	{
		if (PressedHere()) { m_Touching = true; m_TouchStart = Input.mousePosition; }
		if (!Input.GetMouseButton(0)) m_Touching = false;
		Vector3 d = Input.mousePosition - m_TouchStart;
		float range = Mathf.Max(1f, Mathf.Min(Size.x, Size.y) / 2f);
		m_Move = m_Touching ? new Vector2(Mathf.Clamp(d.x / range, -1f, 1f), Mathf.Clamp(d.y / range, -1f, 1f)) : Vector2.zero;
	}

	public float GetMove(string axis)
	{
		return axis == "Horizontal" ? m_Move.x : axis == "Vertical" ? m_Move.y : 0f;
	}
}

public class vp_UITouchButton : vp_UIControl
{
	public event Action PressControl;

	void Update()
	{
		if (PressedHere() && PressControl != null) PressControl();
	}
}
