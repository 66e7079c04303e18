using System.Collections;
using UnityEngine;

/// <summary>
/// A zombie that walks toward the "Player" while alive; Die counts the kill, plays the death and
/// removes it after removeDelay (the damage handler's TimedDestroy).
/// </summary>
public class ZALVITIAZombieAI : MonoBehaviour {
	public float speed = 1.5f;
	public float stopDistance = 1.5f;
	public float removeDelay = 3f;
	private Transform player;
	private Animator  animator;
	private bool      isDead;

	void Start() {
		GameObject go = GameObject.Find( "Player" );
		if ( go != null ) player = go.transform;
		animator = GetComponentInChildren<Animator>();
	}

	void Update() {
		if ( isDead || player == null ) return;
		Vector3 target = new Vector3( player.position.x, transform.position.y, player.position.z );
		bool walking = Vector3.Distance( transform.position, target ) > stopDistance;
		if ( walking ) {
			transform.LookAt( target );
			transform.position = Vector3.MoveTowards( transform.position, target, speed * Time.deltaTime );
		}
		if ( animator ) animator.SetFloat( "Speed", walking ? 1f : 0f );
	}

	public void Die() {
		if ( isDead ) return;
		isDead = true;
		if ( animator ) {
			animator.SetFloat( "Speed", 0f );
			animator.SetBool( "Die", true );
		}
		StartCoroutine( RemoveLater() );
		DataHolder.ZombiesKilled++;
		ZALVITIAScoreSyncer.Instance.ZombiesKilledThisSession++;
	}

	IEnumerator RemoveLater() {
		yield return new WaitForSeconds( removeDelay );
		SendMessage( "TimedDestroy" );
	}
}
