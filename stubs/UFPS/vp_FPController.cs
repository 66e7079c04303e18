// Stand-in for UFPS (controller, camera and mobile input): the touch pad moves the player while input is allowed.
using System.Collections.Generic;
using UnityEngine;

public class vp_FPController : MonoBehaviour
{
	public float MotorSpeed = 5f;

	public void Move(float horizontal, float vertical)
	{
		vp_FPPlayerEventHandler p = GetComponent<vp_FPPlayerEventHandler>();
		if (!enabled || (p != null && (!p.AllowGameplayInput.Get() || p.Dead.Active))) return;
		// Moves the transform directly, with no collision or gravity, unlike UFPS's controller,
		// which moves a CharacterController.
		transform.position += (transform.right * horizontal + transform.forward * vertical) * MotorSpeed * Time.deltaTime;
	}
}

public class vp_InputMobile : MonoBehaviour
{
	void Update()
	{
		GameObject player = GameObject.FindWithTag("Player");
		vp_UITouchController pad = FindObjectOfType<vp_UITouchController>();
		vp_FPController c = player != null ? player.GetComponent<vp_FPController>() : null;
		if (c != null && pad != null) c.Move(pad.GetMove("Horizontal"), pad.GetMove("Vertical"));
	}
}

public class vp_FPCamera : MonoBehaviour
{
	public float Pitch;
	public List<string> States = new List<string>();

	public void SetState(string state, bool enabled = true)
	{
		States.Remove(state);
		if (enabled) States.Add(state);
	}

	void OnEnable() { vp_FPPlayerEventHandler p = GetComponentInParent<vp_FPPlayerEventHandler>(); if (p != null) p.Register(this); }
	void OnDisable() { vp_FPPlayerEventHandler p = GetComponentInParent<vp_FPPlayerEventHandler>(); if (p != null) p.Unregister(this); }
	void OnStart_Zoom() { SetState("Zoom"); }
	void OnStop_Zoom() { SetState("Zoom", false); }
}
