/*
 * Shows DataHolder.Gold on this object's tk2d text mesh, or on a UI Text when no mesh exists, and
 * updates it on enable and on each GoldChanged event until the object is disabled.
 */
using UnityEngine;
using UnityEngine.UI;
public class UpdateGold : MonoBehaviour {
	
	private tk2dTextMesh text;
	private Text label;
	
	private void OnEnable() {
		if (!DataHolder.initialized) {
			DataHolder.Init();
		}
		
		DataHolder.GoldChanged += OnGoldChanged;
		
		if (text == null) {
			text = GetComponent<tk2dTextMesh>();
		}

		if (label == null) {
			label = GetComponent<Text>();
		}
		
		OnGoldChanged(DataHolder.Gold);
	}

	private void OnDisable() {
		DataHolder.GoldChanged -= OnGoldChanged;
	}
	
	private void OnGoldChanged(int newAmount) {
		if (text != null) {
			// "N0" rounds to a whole number and adds the current culture's thousands separators.
			text.text = newAmount.ToString("N0");
		} else if (label != null) {
			label.text = newAmount.ToString("N0");
		}
	}
}
