/*
 * Keeps a UI Text showing DataHolder.ExtraAmmo, refreshing it on enable and on each
 * ExtraAmmoChanged event while enabled.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class UpdateExtraAmmo : MonoBehaviour {
	private Text m_text;

	
	private void OnEnable() {
		if (!DataHolder.initialized) {
			DataHolder.Init();
		}
		
		DataHolder.ExtraAmmoChanged += OnAmmoChanged;
		
		if (m_text == null) {
			m_text = GetComponent<Text>();
		}
		
		OnAmmoChanged(DataHolder.ExtraAmmo);
	}

	private void OnDisable() {
		DataHolder.ExtraAmmoChanged -= OnAmmoChanged;
	}
	
	private void OnAmmoChanged(int newAmount) {
		
		// German formatting groups thousands with dots, so 12345 shows as "Ammo Count - 12.345".
		m_text.text = "Ammo Count - " + newAmount.ToString("N0", CultureInfo.GetCultureInfo("de-DE"));

	}
}
