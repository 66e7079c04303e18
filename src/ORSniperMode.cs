/*
 * Switches the first-person view between normal and sniper scope, and fakes a camera kick after
 * each attack. SetSniperMode sets the camera state, the cameras, the scope canvas, the look pads
 * and the listed UI elements, each either on or off against the scope state. The zoom button is
 * shown on enable and hidden on disable. Game over and respawn both hide it and leave sniper mode.
 * Registering with the player event handler lets it call OnStop_Attack, which starts a two-step
 * DOTween recoil on the camera.
 */
using UnityEngine;
using DG.Tweening;

public class ORSniperMode : MonoBehaviour
{
	public vp_FPCamera fpsCamera;
	public vp_FPPlayerEventHandler playerEh;
	public Camera weaponCamera;
	public GameObject zoomBtn;
	public GameObject timeLeft;
	public GameObject[] ufpsUIElements; // elements we want to deactivate when we activate sniper mode, and activate when we deactivate it. i.e Fire button, Health, ammo etc
	public Canvas sniperCanvas;
	private Tweener recoilKickTween;
	private Tweener recoilReturnTween;
	public Camera chatCamera;

	public Camera uiCamera;
	public GameObject lookPad;
	public GameObject lookPadSniper;

	private void OnEnable()
	{
		SetZoomButton(true); 
		playerEh.Register(this);
		// Subscribed on each enable and removed in OnDisable, so only an enabled instance reacts
		// to game over.
		MainCountdownAndOtherNetworkStuff.EOnGameOver += MainCountdownAndOtherNetworkStuff_EOnGameOver;
	}

    private void MainCountdownAndOtherNetworkStuff_EOnGameOver()
    {
        SetSniperMode(false);
        SetZoomButton(false);
    }

    private void Start()
	{
		// The respawn subscription lasts from Start to OnDestroy, so it also fires while the
		// component is disabled.
		vp_PlayerDamageHandler.EOnRespawned += Vp_PlayerDamageHandler_EOnRespawned;
	}

	private void OnDestroy()
	{
		vp_PlayerDamageHandler.EOnRespawned -= Vp_PlayerDamageHandler_EOnRespawned;
	}

	private void OnDisable()
	{
		playerEh.Unregister(this);
		SetZoomButton(false);
		MainCountdownAndOtherNetworkStuff.EOnGameOver -= MainCountdownAndOtherNetworkStuff_EOnGameOver;
	}

	private void Vp_PlayerDamageHandler_EOnRespawned()
	{
		SetSniperMode(false);
		SetZoomButton(false);
	}

	private void SetZoomButton(bool enable)
	{
		if (zoomBtn)
		{
			zoomBtn.SetActive(enable);
		}
	}

	public void FakeCameraRecoil()
	{
		// A running kick or return tween is killed before the new kick starts, so quick shots do
		// not stack rotations.
		if(recoilKickTween != null && recoilKickTween.IsPlaying())
		{
			Debug.Log(">>>>>>>>>>>>>");
			recoilKickTween.Kill();
			recoilKickTween.OnKill(() =>
			{
				recoilKickTween = null;
			});
		}
		if (recoilReturnTween != null && recoilReturnTween.IsPlaying())
		{
			Debug.Log(">>>>>>>>>>>>>");
			recoilReturnTween.Kill();
			recoilReturnTween.OnKill(() =>
			{
				recoilReturnTween = null;
			});
		}

		if (recoilKickTween == null || !recoilKickTween.IsPlaying())
		{
			{

				// The kick lowers local x by 5 over 0.2 s, then the return raises it by 4 over 0.4
				// s, leaving a net 1 degree per shot; for example x 10 goes to 5, then to 9.
				recoilKickTween = fpsCamera.transform.DOLocalRotate(new Vector3(fpsCamera.transform.localRotation.eulerAngles.x - 5f, fpsCamera.transform.localRotation.eulerAngles.y, fpsCamera.transform.localRotation.eulerAngles.z), 0.2f).SetEase(Ease.OutExpo).OnComplete(() =>
				{
					if (!recoilKickTween.IsComplete()) return;

					// The tweened angle is copied into the camera's Pitch after each step so the
					// camera keeps the rotated pitch.
					fpsCamera.Pitch = fpsCamera.transform.localRotation.eulerAngles.x;
					recoilReturnTween = fpsCamera.transform.DOLocalRotate(new Vector3(fpsCamera.transform.localRotation.eulerAngles.x + 4f, fpsCamera.transform.localRotation.eulerAngles.y, fpsCamera.transform.localRotation.eulerAngles.z), 0.4f).SetEase(Ease.InExpo).OnComplete(() =>
					{
						if (recoilReturnTween.IsComplete())
						{
							fpsCamera.Pitch = fpsCamera.transform.localRotation.eulerAngles.x;
						}
					});
				});
			}
		}
	}

	protected virtual void OnStop_Attack()
	{
		FakeCameraRecoil();
	}

	public void SetSniperMode(bool enable)
	{
		// The scope canvas and sniper look pad follow enable, while the normal cameras, look pad,
		// zoom button and listed UI take the opposite state.
		fpsCamera.SetState("Sniper", enable);

		uiCamera.enabled = !enable;
		weaponCamera.enabled = !enable;
		sniperCanvas.enabled = enable;
		SetZoomButton(!enable);
		lookPad.SetActive(!enable);
		lookPadSniper.SetActive(enable);
		chatCamera.enabled = !enable;

		for (int i = 0; i < ufpsUIElements.Length; i++)
		{
			if (ufpsUIElements[i] != null)
			{
				ufpsUIElements[i].SetActive(!enable);
			}
		}
		// Outside team deathmatch, the element at index 4 of the list is kept hidden whatever the
		// scope state.
		if(NetworkManager.gameMode != GameModes.TeamDeathMatch)
		{
			ufpsUIElements[4].SetActive(false);
		}
	}

}
