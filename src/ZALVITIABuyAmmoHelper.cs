/*
 * Wires its button to ask the inventory view controller to buy ammoCount ammo for ammoPrice gold.
 * It labels the button, so 10 and 50 read "+10 Ammo" over "50 Gold".
 */
using UnityEngine;
using UnityEngine.UI;
using ORUI;

[RequireComponent(typeof(Button))]
public class ZALVITIABuyAmmoHelper : MonoBehaviour
{
	public int ammoCount;
	public int ammoPrice;

	Button m_btn;
	Text m_btnLabel;

	// Use this for initialization
	void Start()
	{
		Init();
	}

	/// <summary>
	/// Inits this UI button helper.
	/// </summary>
	void Init()
	{
		if (m_btn == null)
		{
			m_btn = GetComponent<Button>();
		}

		if (m_btnLabel == null)
		{
			m_btnLabel = GetComponentInChildren<Text>();
		}

		// Each Init call adds another listener, so Init runs once, from Start.
		m_btn.onClick.AddListener(() =>
			{
				ORSingletonBase<InventoryViewController>.Instance.PromptBuyAmmo(ammoCount, ammoPrice);
			});

		m_btnLabel.text = string.Format("+{0} Ammo\n{1} Gold", ammoCount, ammoPrice);
	}
}
