/*
 * Turns a UI button's clicks into player actions chosen by the ActionName string. It uses the
 * event handler on the object tagged Player, which is looked up again on every enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ORUFPSUIBtnHelper : MonoBehaviour {
    public string ActionName;
    private Button m_btn;
    private vp_FPPlayerEventHandler playerEvh;
    public vp_FPWeaponShooter shooter;

    private void OnDisable()
    {
        m_btn.onClick.RemoveListener(OnClickCallback);
        playerEvh.Unregister(this);
    }

    // Runs on every enable, as OnDisable removes the click listener.
    void OnEnable () {
        playerEvh = GameObject.FindGameObjectWithTag("Player").GetComponent<vp_FPPlayerEventHandler>();
        if(m_btn == null)
        {
            m_btn = GetComponent<Button>();
        }
        m_btn.onClick.AddListener(OnClickCallback);
        playerEvh.Register(this);
    }
    void OnClickCallback()
    {
        switch(ActionName)
        {
            case "Attack":
                // With no ammo left, pressing attack starts a reload instead of firing.
                if (playerEvh.CurrentWeaponAmmoCount.Get() <= 0)
                {
                    playerEvh.Reload.TryStart(true);
                    return;
                }
                shooter.TryFire();
                playerEvh.Attack.TryStart(true);
                break;
            case "Reload":
                playerEvh.Reload.TryStart(true);
                break;
            case "Zoom":
                // Zoom toggles: it stops when active and starts otherwise.
                if (playerEvh.Zoom.Active)
                {
                    playerEvh.Zoom.TryStop(true);
                }
                else
                {
                    playerEvh.Zoom.TryStart(true);
                }
                break;
            // Any other ActionName makes the button do nothing.
            default:
                break;
        }
    }
}
