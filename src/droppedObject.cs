/*
 * Runs a networked pickup that shows the child model for its type and is removed when anything
 * collides with it. A Money pickup touched by a "Player" object adds one gold to the totals. The
 * owner streams position and type, and other clients snap on the first update and then glide in
 * Update.
 */
using UnityEngine;

public class droppedObject : Photon.MonoBehaviour {
	public objectDropper.ObjectType myType = objectDropper.ObjectType.Money;

	public Vector3 correctPlayerPos = Vector3.zero;

	public GameObject[] children;

	private void OnCollisionEnter( Collision collision ) {
		// Only Money counts as gold, and only for "Player"-tagged collisions. Every collision,
		// including non-player ones, still collects the pickup.
		if ( myType == objectDropper.ObjectType.Money && collision.gameObject.CompareTag( "Player" ) ) {
			DataHolder.AddGold( 1 );
			DataHolder.AllGoldCollected++;
			ZALVITIAScoreSyncer.Instance.CurrentSessionGold++;
			soundMAnager.playCoinSound();
		}
		collected();
	}

	public void OnDestroy() {}

	public void setType( objectDropper.ObjectType _type ) {
		myType = _type;
		correctPlayerPos = transform.position;
		foreach ( GameObject child in children ) {
			child.SetActive( false );
		}
		// children must follow ObjectType order (Health, Ammo, Money), because the enum value
		// selects the active child.
		children[(int) _type].SetActive( true );
	}

	void FixedUpdate() {
		if ( photonView.isMine ) {
			state = state + 1;
		}
	}

	[PunRPC]
	public void collected() {
		Debug.Log( "collected" );
		// The collider is disabled before destruction, which stops repeat collisions while the
		// master handles removal.
		children[(int) myType].GetComponent<Collider>().enabled = false;
		if ( PhotonNetwork.isMasterClient ) {
			PhotonNetwork.Destroy( gameObject );
		} else {
			// Non-master clients ask the master to run collected, since the master destroys the
			// object.
			photonView.RPC( "collected", PhotonTargets.MasterClient, null );
		}
	}

	private int state;
	private void OnPhotonSerializeView( PhotonStream stream, PhotonMessageInfo info ) {
		if ( stream.isWriting ) {
			stream.SendNext( this.transform.position );
			stream.SendNext( myType );
		} else {
			correctPlayerPos = (Vector3) stream.ReceiveNext();
			myType = (objectDropper.ObjectType) stream.ReceiveNext();

			// The first packet snaps position and shows the right child; later packets only move
			// the glide target.
			if ( !wasFirstSerialize ) {
				this.transform.position = correctPlayerPos;
				foreach ( GameObject child in children ) {
					child.SetActive( false );
				}
				children[(int) myType].SetActive( true );
				wasFirstSerialize = true;
			}
		}
	}
	private bool wasFirstSerialize;

	public void Update() {
		if ( !photonView.isMine ) {
			transform.position = Vector3.Lerp( transform.position, correctPlayerPos, Time.deltaTime * 5 );
		}
	}
	public void infinityMazeTrick( Vector3 v, bool posToo = true ) {
		// The glide target always shifts; the object itself moves only when posToo is set and it
		// has no parent.
		correctPlayerPos = correctPlayerPos + v;
		if ( posToo ) {
			if ( transform.parent != null ) {
				return;
			}else{
			transform.position = transform.position + v;}
		}
	}

	private void Awake() {
		// Every pickup starts as Money until setType or the first network update changes it.
		setType( objectDropper.ObjectType.Money );
	}
}
