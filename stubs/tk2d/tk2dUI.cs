// Stand-in for 2D Toolkit's UI (tk2dUIItem, tk2dUIScrollableArea) and its hooks into the host.
using System;
using UnityEngine;
using UnityEngine.UI;

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";
	public event Action OnClick;
	public event Action<tk2dUIItem> OnClickUIItem;

	public void SimulateClick()
	{
		if (OnClick != null) OnClick();
		if (OnClickUIItem != null) OnClickUIItem(this);
		if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnClickMethodName))
			sendMessageTarget.SendMessage(SendMessageOnClickMethodName, this, SendMessageOptions.RequireReceiver);
	}
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public enum Axes { XAxis, YAxis }
	public GameObject contentContainer;
	public Axes scrollAxes = Axes.YAxis;
	public bool allowScrollWheel = true, allowSwipeScrolling = true;
	[SerializeField] float contentLength;
	public float ContentLength { get { return contentLength; } set { contentLength = value; } }

	// Extent of the container's origin and its active children's local positions along the axis.
	public float MeasureContentLength()
	{
		float lo = 0, hi = 0;
		foreach (Transform c in contentContainer.transform)
		{
			if (!c.gameObject.activeSelf) continue;
			float v = scrollAxes == Axes.XAxis ? c.localPosition.x : c.localPosition.y;
			lo = Mathf.Min(lo, v);
			hi = Mathf.Max(hi, v);
		}
		return hi - lo;
	}
}

// Host-facing: lets the host's click and show reach tk2d items, texts and sprites.
public static class Tk2dHost
{
	static bool registered;
	public static void Register()
	{
		if (registered) return;
		registered = true;
		UIHost.ExtraClick += go =>
		{
			var item = go.GetComponent<tk2dUIItem>();
			if (item != null && item.isActiveAndEnabled) item.SimulateClick();
			return item != null;
		};
		UIHost.ExtraDescribe += go =>
		{
			var t = go.GetComponent<tk2dTextMesh>();
			if (t != null) return t.text;
			var s = go.GetComponent<tk2dBaseSprite>();
			return s != null && s.enabled && s.CurrentSprite.name != "" ? s.CurrentSprite.name : null;
		};
	}
}
