using UnityEngine;

public class ZALVITIADestroyThisTimed : Photon.MonoBehaviour {

	public float destroytimer = 1.5f;

	void Start () 
	{
		Invoke("DestroyTimed", destroytimer);
	}


	void DestroyTimed()
	{
		// Networked objects are removed only by the master client; non-masters leave them to the
		// network destroy unless offline or in the editor. An object without a PhotonView is
		// destroyed locally.
		if (PhotonNetwork.isMasterClient && photonView != null)
		{
			PhotonNetwork.Destroy(gameObject);
		}
		else if (photonView == null || !PhotonNetwork.connected || Application.isEditor)
		{
			Destroy(gameObject);
		}
			
	}
}
