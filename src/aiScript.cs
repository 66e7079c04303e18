/*
 * Runs one networked enemy. The master client picks its type, tracks health, chases and damages
 * the nearest player registered in aiHelper, and destroys it after a death delay. Other clients
 * get position, rotation, state, room centre, last attacker and type through
 * OnPhotonSerializeView, and glide toward the received position in Update. Every client drives its
 * animator from the shared state, and FixedUpdate counts all timers in fixed steps.
 */
using Photon;
using UnityEngine;

public class aiScript : Photon.MonoBehaviour {
	public ParticleSystem bloodPS;
	public ParticleSystem deathPS;
	public GameObject[] fellowEnemies = new GameObject[4];
	/// <summary>
	/// Number of fixed steps between attacks and between attack-sound rolls after the first one.
	/// </summary>
	private const int attacktimerStart = 20;

	private aiHelper   AH;
	public  GameObject[] enemyGO;
	public  Renderer     [] enemyRenderer;
	private aiValuesStruct aiValues;
	public  aiName     aiType;
	public  Animator[] animator;
	private statScript statS;

	private Vector3 myRoomCenter;
	private Vector3    myPos;
	private int        playerToAttack;
	/// <summary>
	/// The enemy's moves are clamped to 10 units on each side of myRoomCenter on x and z, a 20-unit
	/// square.
	/// </summary>
	private const float    halfRoomSize = 10.0f;
	private enemyState state        = enemyState.waiting;

	[SerializeField] private aiValuesStruct[] aiValuesArray = new aiValuesStruct[] {
		new aiValuesStruct( 100f, 1f, 0.04f, 2f, 1 ),
		new aiValuesStruct( 100f, 1f, 0.04f, 2f, 1 ),
		new aiValuesStruct( 100f, 1f, 0.04f, 2f, 1 ),
		new aiValuesStruct( 100f, 1f, 0.04f, 2f, 1 ),
		new aiValuesStruct( 100f, 1f, 0.04f, 2f, 1 ),
		new aiValuesStruct( 100f, 1f, 0.04f, 2f, 1 )
	};

	/// <summary>
	/// Fixed steps from death until the master destroys the object; 100 also marks "death not yet
	/// handled".
	/// </summary>
	private int  deadTimeOut = 100;
	private bool deathPSPlayed;
	private int  attackSoundTimer;
	/// <summary>
	/// Starts at 200, so the first hit comes 200 in-range steps after reaching the player; later
	/// hits come every 20.
	/// </summary>
	private int  attacktimer = 200;

	private bool wasFirstSerialize;

	/// <summary>
	/// Remaining fade steps of the red damage tint, from 20 down to 0.
	/// </summary>
	private int red;

	public Vector3 correctMonsterPos = Vector3.zero;

	private int lastPlayerID = -1;

	public struct aiValuesStruct {
		public float health;
		public float attackDamage;
		public float speed;
		public float attackDistance;
		public int   level;

		public aiValuesStruct(   float _health, float _attackDamage, float _speed, float _attackDistance, int _level ) {
			// speed is the distance moved per fixed step; a value at or above attackDistance only
			// logs an error, and the values are still stored.
			if ( _speed >= _attackDistance ) {
				Debug.LogError( "aiValuesStruct: AttackDistance must be higher than Speed!" );
			}

			speed = _speed;
			level = _level;
			health = _health;
			attackDamage = _attackDamage;
			attackDistance = _attackDistance;
		}


		/// <summary>
		/// Copy constructor, so each enemy gets its own copy of the configured values.
		/// </summary>
		public aiValuesStruct( aiValuesStruct a ) {
			health = a.health;
			attackDamage = a.attackDamage;
			speed = a.speed;
			level = a.level;
			attackDistance = a.attackDistance;
		}
	}

	public enum aiName {
		dragon,
		creeper,
		skeleton,
		slime,
		spider,
		squid
	}

	private enum enemyState {
		waiting,
		moving,
		attacking,
		dead
	}

	private void Hit( float damage ) {
		aiValues.health -= damage;
	}


	private void Start() {
		AH = GameObject.Find( "scriptHolder" ).GetComponent<aiHelper>();
		statS = GameObject.Find( "scriptHolder" ).GetComponent<statScript>();
		myPos = transform.position;

		if ( PhotonNetwork.isMasterClient ) {
			// Integer Random.Range excludes its upper bound, so 0 to 5 covers all six aiName
			// values.
			aiType = (aiName) Random.Range( 0, 6 );
			enemyGO[((int) aiType)].SetActive( true );
		}
		// Other clients build values from the aiType they hold at Start, which is set before the
		// first serialized type arrives.
		aiValues = new aiValuesStruct( aiValuesArray[(int) aiType] );
		soundMAnager.playTeleportSound();
	}


	private void FixedUpdate() {
		redFade();
		if ( PhotonNetwork.isMasterClient ) {
			if ( aiValues.health <= 0 ) {
				// The first step at zero health marks the enemy dead and disables its collider.
				// Each step after that counts down, and destruction comes 100 steps after death.
				if ( deadTimeOut == 100 ) {
					state = enemyState.dead;
					GetComponent<Collider>().enabled = false;
					deadTimeOut--;
				} else {
					deadTimeOut--;
					if ( deadTimeOut <= 0 && PhotonNetwork.isMasterClient ) {
						PhotonNetwork.Destroy( gameObject );
					}
				}
			}
			masterMoveAI();
		}

		switch ( state ) {
			case enemyState.waiting:
				animator[((int)aiType)].SetFloat( "Speed", 0 );
				animator[((int)aiType)].SetBool( "Shoot", false );
				break;
			case enemyState.moving:
				animator[((int)aiType)].SetFloat( "Speed", 1 );
				animator[((int)aiType)].SetBool( "Shoot", false );
				break;
			case enemyState.attacking:
				// Every 20 steps while attacking there is a 1-in-5 chance to play an attack sound.
				attackSoundTimer--;

				if ( attackSoundTimer <= 0 ) {
					attackSoundTimer = attacktimerStart;
					if ( Random.Range( 0, 5 ) == 0 ) {
						soundMAnager.playEnemySound( aiType, soundMAnager.enemySoundType.attack );
					}
				}
				animator[((int)aiType)].SetFloat( "Speed", 0 );
				animator[((int)aiType)].SetBool( "Shoot", true );

				break;
			case enemyState.dead:

				// The death particles play once, however many steps the dead state lasts.
				if ( !deathPSPlayed ) {
					deathPSPlayed = true;
					deathPS.Play();
				}

				animator[((int)aiType)].SetFloat( "Speed", 0 );
				animator[((int)aiType)].SetBool( "Shoot", false );
				animator[((int)aiType)].SetBool( "Die", true );
				break;
		}
	}

	void Update() {
		if ( !PhotonNetwork.isMasterClient )
		{
			slaveMoveAI();
		}
	}

	void slaveMoveAI() {
		transform.position = Vector3.Lerp( transform.position, correctMonsterPos, Time.deltaTime * 5 );
	}

	void masterMoveAI() {
		if ( state == enemyState.dead ) return;
		Transform target = null;
		float best = float.MaxValue;
		// Picks the closest registered player by straight-line distance; with no players the enemy
		// waits.
		for ( int i = 0; i < AH.numberOfPlayers(); i++ ) {
			Transform p = AH.nthPlayer( i );
			float d = Vector3.Distance( transform.position, p.position );
			if ( d < best ) { best = d; target = p; }
		}
		if ( target == null ) { state = enemyState.waiting; return; }
		// Looks at the target at its own height, so it turns only around the vertical axis.
		transform.LookAt( new Vector3( target.position.x, transform.position.y, target.position.z ) );
		if ( best <= aiValues.attackDistance ) {
			state = enemyState.attacking;
			// The attack timer only runs down while a player is in range.
			if ( --attacktimer <= 0 ) {
				attacktimer = attacktimerStart;
				target.GetComponent<playerScript>().Damage( aiValues.attackDamage );
			}
			return;
		}
		state = enemyState.moving;
		// Moves at most speed units per fixed step, for example 0.04, then clamps the move to the
		// room square.
		Vector3 pos = Vector3.MoveTowards( transform.position, target.position, aiValues.speed );
		pos.x = Mathf.Clamp( pos.x, myRoomCenter.x - halfRoomSize, myRoomCenter.x + halfRoomSize );
		pos.z = Mathf.Clamp( pos.z, myRoomCenter.z - halfRoomSize, myRoomCenter.z + halfRoomSize );
		transform.position = pos;
	}

	void OnPhotonSerializeView( PhotonStream stream, PhotonMessageInfo info ) {
		// Reads must follow the write order exactly: position, rotation, state, room centre, last
		// player ID, type.
		if ( stream.isWriting ) {
			stream.SendNext( transform.position );
			stream.SendNext( transform.rotation );
			stream.SendNext( state );
			stream.SendNext(myRoomCenter);
			stream.SendNext( lastPlayerID );
			stream.SendNext(aiType);
		} else {
			correctMonsterPos = (Vector3) stream.ReceiveNext();
			transform.rotation = (Quaternion) stream.ReceiveNext();
			state = (enemyState) stream.ReceiveNext();
			myRoomCenter = (Vector3) stream.ReceiveNext();
			lastPlayerID = (int) stream.ReceiveNext();
			aiType = (aiName) stream.ReceiveNext();
			print(aiType);
			// On the first packet the correct model is activated and the position snaps into place
			// instead of gliding from the spawn point.
			if(!wasFirstSerialize)
			{
				enemyGO[(int)aiType].SetActive(true);
				transform.position = correctMonsterPos;
				wasFirstSerialize = true;
			}
		}
	}

	private void redFade() {
		if ( red > 0 ) {
			red--;
			// Green and blue rise from 0 back to 1 over 20 steps; at red = 10 the colour is (1,
			// 0.5, 0.5).
			enemyRenderer[(int)aiType].material.color = new Color( 1, 1 - red / 20.0f, 1 - red / 20.0f );
			if ( red == 0 ) {
				enemyRenderer[(int)aiType].material.color = new Color( 1f, 1f, 1f );
			}
		}
	}

	private void startRedFade() {
		red = 20;
	}
	[PunRPC]
	public void DamageThisEnemy( float damage, int playerID ) {
		lastPlayerID = playerID;
		// Tint and blood effects play on whichever client receives the call.
		startRedFade();
		bloodPS.enableEmission = true;
		bloodPS.Emit( 50 );
		bloodPS.enableEmission = false;
		if ( PhotonNetwork.isMasterClient ) {
			// Only the master changes health, by ten times the damage: damage 1 takes 10 health,
			// so default 100 health lasts ten such hits.
			aiValues.health -= 10f * damage;
		} else {
			// Non-master clients forward the hit to the master, which plays the effects again on
			// its side and applies the damage.
			photonView.RPC( "DamageThisEnemy", PhotonTargets.MasterClient, damage, playerID );
		}
	}

	private void OnDestroy() {

		soundMAnager.playEnemySound( aiType, soundMAnager.enemySoundType.die );
		print("WILL ONDESTROY " + myRoomCenter);
	}
}
