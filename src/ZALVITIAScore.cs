/*
 * While enabled, listens to every Photon event and logs its code, content and sender, then casts
 * the content to PhotonPlayer to log its name.
 */
using UnityEngine;

public class ZALVITIAScore : MonoBehaviour {
	public int score;

	void OnEnable () {
		PhotonNetwork.OnEventCall += this.OnEventHandler; 
	}

	void OnDisable()
	{	
		PhotonNetwork.OnEventCall -= this.OnEventHandler; 
	}

	void OnEventHandler(byte eventCode, object content, int senderid)
	{
		Debug.LogWarning("OnEventHandler eventCode: " + eventCode + " content : " + content + "sender id: " + senderid);
		PhotonPlayer newPlayer = (PhotonPlayer)content;

		Debug.LogWarning("OnEventHandler playername: " + newPlayer.name);
	}
}
