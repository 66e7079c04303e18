using ORUI;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message window, e.g. "LOADING..." while a room is joined; closable shows its close button.
/// </summary>
public class NetworkMessageViewController : ORUIViewController<NetworkMessageViewController> {
	public Text       messageLabel;
	public GameObject closeBtn;

	public void PresentViewController( string message, bool closable ) {
		messageLabel.text = message;
		closeBtn.SetActive( closable );
		PresentViewController();
	}
}
