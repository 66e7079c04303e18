/*
 * Drives one networked player avatar through Photon. The owning client hides its own model and
 * parents it under the first-person controller. Each frame it derives an animation state from
 * health, touch input, attack and jump, and OnPhotonSerializeView streams that state out with
 * name, pose, skin, weapon index and armor path. Other clients read the same fields in the same
 * order, snap on the first packet or after death, then ease toward the received pose and drive the
 * animator from the state. Damage, frag reports and coin drops travel as RPCs, and coin objects
 * are created only on the master client.
 */
using UnityEngine;
using System.Collections;

public class playerScript : Photon.MonoBehaviour
{
    #region public vars
    /// <summary>
    /// Pose target from the last received packet, already adjusted on receipt; remote copies Lerp
    /// toward it in Update.
    /// </summary>
    [HideInInspector]
    public Vector3 correctPlayerPos = Vector3.zero;
    public enum camouflageState { hiding, seeker }
    public camouflageState myCamouflageState;
    private string nameAndLevel = string.Empty;
    private GameObject[] respawnPoints;
    private ParticleSystem respawnPS;
    public vp_MuzzleFlash muzzle;
    public GameObject[] weapons;
    public GameObject coin;
    private int currentWeapon = 0;
    /// <summary>
    /// Starts at an index no weapon can have, so the first valid received weapon index always
    /// triggers the switch in OnPhotonSerializeView.
    /// </summary>
    private int prevWeapon = -1000;
    private vp_UITouchController movementController;
    private vp_PlayerDamageHandler vppdh;
    #endregion

    #region private vars
    private Quaternion correctPlayerRot = Quaternion.identity;

    private vp_FPPlayerEventHandler m_Player = null;
    /// <summary>
    /// Looked up lazily on the parent, which for the local copy is the controller Awake reparents
    /// onto; Unity runs Awake before OnEnable, so Register finds it there.
    /// </summary>
    private vp_FPPlayerEventHandler Player {
        get { 
            if(m_Player == null)
            {
                this.m_Player = this.transform.parent.GetComponent<vp_FPPlayerEventHandler>();
            }
            return m_Player;
        }
    }

    private Vector3 prevPos = new Vector3 (-1000f, 1000f, 9999f);

    //this way we can create different states.
    private enum playerStates : int
    {
        standing,
        moving,
        attacking,
        dead,
        jumping
    }
    /// <summary>
    /// On the owner this is computed each frame in Update and sent; on remote copies each packet
    /// overwrites it and it selects the animation.
    /// </summary>
    private playerStates playerState;
    private int previousRespawnIndex = -1;

    public Animator animator;
    private string playerName;
    private GameObject playerController;
    public TextMesh playerText;

    private bool wasFirstSerialize;
    private bool iAmControllingThisPlayer;

    private GameObject mazeGeneratorGO;

    private aiHelper AH;
    public Renderer myRenderer;
    public GameObject myCube;
    public GameObject myDude;
    public Projector myProjector;

    private Collider m_collider;
    private bool armorWasSet;
    private statScript statS;

    private string prevNameAndLevel;
    #endregion

    /// <summary>
    /// Found by name when OnEnable registers this script with the player event handler; the hitbox
    /// is off while the Dead activity runs and OnStop_Dead turns it back on.
    /// </summary>
    private void OnStart_Dead()
    {
        print("@playerscript OnStart_Dead");
        m_collider.enabled = false;
    }

    private void OnStop_Dead()
    {
        print("@playerscript OnStop_Dead");
        m_collider.enabled= true;
    }

    private void findMazeGenerator() 
    {
        
    }

    private void findUFPSController()
    {
        // Keeps an already-found controller; otherwise searches by the Player tag, and Awake then
        // uses the result without a null check.
        if (!playerController) {
			
            playerController = GameObject.FindWithTag ("Player");
        }
    }
    float startY;
    private camouflageState prevCamouflageState;
    private int seekerCountDown = 0;

    const int seekerTimeFull = 500;
    public vp_UITouchButton jumpButton;
    private bool isJumping;
    private PCmover PCm;

    void OnDisable()
    {
        // Only the owning copy subscribed in OnEnable, so the same isMine test keeps subscribe and
        // unsubscribe paired.
        if ( photonView.isMine == true )
        {
            this.jumpButton.PressControl -= this.SetJumpOn;
            Player.Unregister(this);
        }
    }

    void OnEnable()
    {
        if ( photonView.isMine == true )
        {
            this.jumpButton.PressControl += this.SetJumpOn;
            Player.Register(this);
        }
    }

    dropperSCore dsc2;
    dropperSCore dsc;

    void Awake()
    {
        // Disabled instances skip all of the setup below.
        if (!enabled)
        {
            return;
        }

        if (dsc == null)
        {
            dsc = GetComponent<dropperSCore>();
        }

        movementController = GameObject.Find("RootUI").transform.Find("MainPanel").Find("AnchorBottomLeft").GetComponentInChildren<vp_UITouchController>();
        // The game mode is read from the room property under key gmod and cast straight to
        // GameModes.
        var gameMode = (GameModes) PhotonNetwork.room.CustomProperties["gmod"];
        
        if ( movementController == null )
        {
            Debug.LogError("cant find movement conroller on rootui gameobject");
        }

        statS = GameObject.Find("scriptHolder").GetComponent<statScript>();
        if (!AH) {
            AH = GameObject.Find ("scriptHolder").GetComponent<aiHelper> ();
        }
        GameObject.Find("scriptHolder").GetComponent<aiHelper>().newPlayer(this.transform);
        wasFirstSerialize = false;
        m_collider = GetComponent<Collider>();
        iAmControllingThisPlayer = photonView.isMine;

        // Owner branch: the local avatar gets no hitbox, moves to layer 30, takes the chosen skin
        // and has every child renderer turned off, so the player neither sees nor collides with
        // their own model; it rides the controller half a unit up.
        if(iAmControllingThisPlayer)
        {
            if ( this.jumpButton == null )
            {
                this.jumpButton = GameObject.Find("RootUI").transform.Find("MainPanel").Find("AnchorBottomRight").Find("JumpButton").GetComponent<vp_UITouchButton>();
            }

            m_collider.enabled = false;
            gameObject.layer = 30;
            myRenderer.sharedMaterial.mainTexture = DataHolder.ORSkins[DataHolder.selectedTextureName];

            findUFPSController ();

            playerController.GetComponent<vp_FPController> ().enabled = true;
            transform.parent = playerController.transform;
            transform.localPosition = new Vector3 (0f, .5f, 0f);

            foreach (Renderer rend in GetComponentsInChildren<Renderer>())
            {
                rend.enabled = false;
            }
            playerName = PhotonNetwork.playerName;
            playerText.text = string.Empty;
            vppdh = transform.parent.GetComponent<vp_PlayerDamageHandler>();
        }
        else
        {
            SetTextColor();

            // In team deathmatch a teammate's copy also loses its hitbox and moves to layer 30,
            // the same treatment as the own avatar.
            if (gameMode == GameModes.TeamDeathMatch &&
                PhotonNetwork.player.GetTeam() == photonView.owner.GetTeam())
            {
                m_collider.enabled = false;
                this.gameObject.layer = 30;
            }
        }

        // Appending the view ID gives every networked copy a distinct object name.
        gameObject.name += photonView.viewID;
        this.findMazeGenerator();
        this.respawnPS = GameObject.FindGameObjectWithTag("particlesPortal").GetComponent<ParticleSystem> ();
    }

    /// <summary>
    /// Colours the name tag of another player's copy by team, blue for the blue team and red
    /// otherwise; the owner's own copy is left untouched.
    /// </summary>
    public void SetTextColor()
    {
        if (photonView.isMine)
        {
            return;
        }

        this.playerText.color = Color.red;
        switch (photonView.owner.GetTeam())
        {
            case PunTeams.Team.none: playerText.gameObject.GetComponent<Renderer>().material.color = Color.red; break;
            case PunTeams.Team.red: playerText.gameObject.GetComponent<Renderer>().material.color = Color.red; break;
            case PunTeams.Team.blue: playerText.gameObject.GetComponent<Renderer>().material.color = Color.blue; break;
            default: playerText.gameObject.GetComponent<Renderer>().material.color = Color.red; break;

        }
    }

    /// <summary>
    /// Write and read sides must handle the seven values in the same order and types: name,
    /// position, rotation, skin name, state, weapon index, armor path.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        this.findMazeGenerator ();
        if (stream.isWriting == true )
        {
            stream.SendNext( nameAndLevel );
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
            stream.SendNext( DataHolder.selectedTextureName );
            stream.SendNext(playerState);
            stream.SendNext( ORGetCurrentWeapon.GetCurrentWeaponIndex() );
            if (DataHolder.CurrentArmor != null)
            {
                stream.SendNext(DataHolder.CurrentArmor.spriteRelativePath);
            }
            else
            {
                stream.SendNext(string.Empty);
            }
        }
        else
        {
            nameAndLevel = (string) stream.ReceiveNext();

            correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = (Quaternion)stream.ReceiveNext();

            // The received rotation gets 111 degrees added to its yaw and the position is raised
            // by 0.53 before storing, so both the snap below and the Lerp in Update use the
            // adjusted pose.
            correctPlayerRot = Quaternion.Euler(correctPlayerRot.eulerAngles.x, correctPlayerRot.eulerAngles.y + 111, correctPlayerRot.eulerAngles.z);
            correctPlayerPos.y += .53f;
            string textureName = (string) stream.ReceiveNext();

            // Skin, tag colour and teammate collision are set up only from the first packet.
            if (!wasFirstSerialize)
            {
                this.myRenderer.material.mainTexture = DataHolder.ORSkins[textureName];
            }

            if ( !wasFirstSerialize)
            {
                SetTextColor();

                if (NetworkManager.gameMode == GameModes.TeamDeathMatch &&
                    PhotonNetwork.player.GetTeam() == photonView.owner.GetTeam())
                {
                    m_collider.enabled = false;
                    this.gameObject.layer = 30;
                }
            }

            // Snaps instead of easing on the first packet or when the previous packet reported
            // death; playerState still holds the old value here because the new state is read just
            // after, so a respawn jump is applied at once rather than slid across the map.
            if ( !wasFirstSerialize || playerState == playerStates.dead)
            {
                transform.position = correctPlayerPos;
                transform.rotation = correctPlayerRot;

                wasFirstSerialize = true;
            }

            playerState = (playerStates)stream.ReceiveNext();
            currentWeapon = ((int) stream.ReceiveNext());
            // The armor path is read and applied only once per copy; later packets leave the
            // texture as it is.
            if (!armorWasSet)
            {
                string currentArmorPath = (string) stream.ReceiveNext();
                if (!string.IsNullOrEmpty(currentArmorPath))
                {
                    myRenderer.sharedMaterial.SetTexture("_MainTex2", Resources.Load(currentArmorPath) as Texture2D);
                }
                else
                {
                    myRenderer.sharedMaterial.SetTexture("_MainTex2", null);
                }

                armorWasSet = true;
            }
            

            // The range check stops an out-of-range index from throwing. Example: previous 2,
            // received 5 with 8 weapons, so all are hidden, weapons[5] is shown and prevWeapon
            // becomes 5; receiving 5 again changes nothing.
            if ( prevWeapon != currentWeapon && currentWeapon >= 0 && currentWeapon < weapons.Length )
            {
                foreach ( GameObject weapon in weapons )
                {
                    weapon.SetActive(false);
                }
                weapons[ currentWeapon ].SetActive(true);
                prevWeapon = currentWeapon;
            }
            
        }

    }

    /// <summary>
    /// Set by afterRespawn and consumed on the next physics step, which drops that many coins at
    /// _oldPos and resets it to zero.
    /// </summary>
    int needToDropCoins = 0;

    void FixedUpdate()
    {
        if (needToDropCoins > 0)
        {
            this.dropCoins(_oldPos, needToDropCoins);
            needToDropCoins = 0;
        }
    }
    /// <summary>
    /// Records the position after all Update movement for this frame.
    /// </summary>
    void LateUpdate ()
    {
        this.prevPos = this.transform.position;
    }

    public void SetJumpOn()
    {
        StartCoroutine(JumpHelper());
    }

    /// <summary>
    /// Holds isJumping true for 0.3 seconds so the jumping state lasts across several frames and
    /// serializations rather than a single frame.
    /// </summary>
    IEnumerator JumpHelper()
    {
        this.isJumping = true;

        yield return new WaitForSeconds(0.3f);
        this.isJumping = false;
    }

    void Update () 
	{
        // The owner never receives its own packets, so its copy marks itself initialised on its
        // first frame.
        if (this.iAmControllingThisPlayer == true && this.wasFirstSerialize == false)
        {
            this.wasFirstSerialize = true;
            Debug.Log(this.photonView);
            Debug.Log(this.photonView.owner);
            Debug.Log(this.photonView.owner.ID);
        }

        // The tag text is rewritten only when the name string changes.
        if (prevNameAndLevel != nameAndLevel)
        {
            prevNameAndLevel = nameAndLevel;
            this.playerText.text = nameAndLevel;
        }

        this.findMazeGenerator ();

        if (photonView.isMine) 
		{
            if (this.PCm == null)
            {
                this.PCm = transform.parent.gameObject.GetComponent<PCmover>();
            }

            nameAndLevel = photonView.owner.name;

            prevPos.y = this.transform.position.y;

            // Priority order: death over movement, movement over attacking, attacking over
            // jumping, standing as fallback. Example: moving the stick while attacking reports
            // moving.
            if ( this.vppdh.m_CurrentHealth <= 0f )
            {
                playerState = playerStates.dead;
            }
            else if ( movementController.GetMove("Vertical") != 0f || movementController.GetMove("Horizontal") != 0f )
            {
                playerState = playerStates.moving;
            }
            else if ( Player.Attack.Active )
            {
                playerState = playerStates.attacking;
            }
            else if( isJumping )
            {
                playerState = playerStates.jumping;
            }
            else
            {
                playerState = playerStates.standing;
            }

        }else
		{		
			// Any remote copy that is not dead gets its hitbox back, which undoes the disable from
			// the dead state.
			if ( this.playerState != playerStates.dead && this.m_collider.enabled == false )
			{
				this.m_collider.enabled = true;
			}

			// Every case except attacking first clears all animator parameters through
			// StopAllAnim, so only the current state's flag stays set.
			switch( playerState ) 
			{
			case playerStates.standing:
				this.StopAllAnim();
                this.animator.SetBool("Jump", this.transform.position.y > -46.3f);
				break;
			case playerStates.moving:
				this.StopAllAnim();
                this.animator.SetFloat("Speed", 1f);
				break;
			case playerStates.attacking:
                // Weapon indices 0 and 10 use the Sword animation; every other index shows a
                // muzzle flash and plays Shoot.
                if ( currentWeapon != 0 && currentWeapon != 10 ) //if its a gun, then do the muzzle flash now
                    muzzle.Shoot ();
                //the rest with be probably an animation event's problem, when the animation reaches it

                if ( currentWeapon == 0 || currentWeapon == 10 )
                {
                    this.animator.SetBool("Sword", true);
                }
                else
                {
                    this.animator.SetBool("Shoot", true);
                }
				break;
			case playerStates.dead:
                this.StopAllAnim();
                this.animator.SetBool("Die", true);
                this.m_collider.enabled = false;
				break;
            case playerStates.jumping:
                StopAllAnim();
                this.animator.SetBool("Jump", true);
                break;

			}
            // Eases toward the received pose by Time.deltaTime × 5 each frame; at 60 frames per
            // second that closes about 8% of the remaining gap per frame.
            this.transform.position = Vector3.Lerp( this.transform.position, this.correctPlayerPos, Time.deltaTime * 5 );
            this.transform.rotation = Quaternion.Lerp( this.transform.rotation, this.correctPlayerRot, Time.deltaTime * 5 );
		}
	}

    /// <summary>
    /// Resets all five animator parameters used by the state switch.
    /// </summary>
    void StopAllAnim()
    {
        this.animator.SetBool("Jump", false);
        this.animator.SetFloat("Speed", 0f);
        this.animator.SetBool("Shoot", false);
        this.animator.SetBool("Sword", false);
        this.animator.SetBool("Die", false);
    }

    private static playerScript _instance;
    /// <summary>
    /// Resolved from a child of the object named Player and cached statically; while not found,
    /// each access searches again.
    /// </summary>
    public static playerScript Instance
    {
        get
        {
            if (playerScript._instance == null)
            {
                playerScript._instance = GameObject.Find("Player").transform.GetComponentInChildren<playerScript>();
            }
            return playerScript._instance;
        }
    }

    /// <summary>
    /// Adds s to the persistent myPoints total and passes it on to the dropperSCore found under the
    /// Player object.
    /// </summary>
    void giveScoreToLocalPlayer(int s)
    {
        PlayerPrefs.SetInt("myPoints", PlayerPrefs.GetInt("myPoints", 0) + s );
        if (this.dsc2 == null) {
            this.dsc2 = GameObject.Find ("Player").GetComponentInChildren<dropperSCore> ();
        }
        this.dsc2.plusScore(-9999, s);
    }

    /// <summary>
    /// Reaches every copy of this view, but only the owning client applies it; the value is scaled
    /// by 1/100, so 250 becomes 2.5 damage handed to the parent's damage handler with the attacking
    /// player.
    /// </summary>
    [PunRPC]

    public void AiAttacks( float d, int attackerId )
    {
        if (this.photonView.isMine == true )
        {
            Debug.Log("DAMAGE2 " + d/100f);
            PhotonPlayer attacker = PhotonPlayer.Find(attackerId);
            this.transform.GetComponentInParent<vp_PlayerDamageHandler>().Damage2( d / 100f, attacker );
        }
    }

    #region PLAYER SCORING


    /// <summary>
    /// Sends this client's own player ID to the killer through ReceiveFrag, and makes every client,
    /// this one included, show a kill message with this client's name as the victim.
    /// </summary>
    public void SendFragToPlayer(int toplayerid)
    {
        // alert the player that killed him (we add frag to local player stats) and inform other players
        Debug.Log ("+++++ SENDING FRAG TO PLAYER ID: " + toplayerid.ToString ());
        this.photonView.RPC ("ReceiveFrag", PhotonPlayer.Find (toplayerid), PhotonNetwork.player.ID);
        this.photonView.RPC ("InformPlayersAboutFrag", PhotonTargets.All, PhotonNetwork.player.NickName, PhotonPlayer.Find (toplayerid).NickName);
    }

    [PunRPC]
    public void InformPlayersAboutFrag(string killedPlayerName, string killerPlayerName)
    {
        ZALVITIAOnScreenMessenger.Instance.SendScreenMessage(killerPlayerName + " killed " + killedPlayerName);
    }

    [PunRPC]
    public void ReceiveFrag(int fromPlayerId) 
    {
        Debug.LogWarning("+++++Received frag for killing player named : " + PhotonPlayer.Find(fromPlayerId).name);
        // A frag reported from this client's own ID is ignored, so killing oneself scores nothing.
        if ( fromPlayerId.Equals( PhotonNetwork.player.ID ))
        {
            return;
        }
        ZALVITIAScoreSyncer.Instance.LocalFrag++;
    }

    #endregion PLAYER SCORING

    /// <summary>
    /// Can be called on any client's copy; the RPC goes to the view's owner, where AiAttacks
    /// applies it with the caller's player ID as the attacker.
    /// </summary>
    public void Damage( float d )
    {
        Debug.Log("DAMAGE " + d);
        Debug.Log("my id : " + PhotonNetwork.player.ID + "   1owner id: " + this.photonView.ownerId );
        this.photonView.RPC("AiAttacks", PhotonPlayer.Find(this.photonView.OwnerActorNr), d, PhotonNetwork.player.ID);
        Debug.Log("2owner id: " + this.photonView.ownerId);
    }

    /// <summary>
    /// Only the master client creates coins, as scene objects; any other client forwards the
    /// request to the master, which re-enters through dropCoins and waits the same delay. Integer
    /// Random.Range(-2, 2) yields -2 to 1, so coins land on a 4 by 4 grid of offsets, half a unit
    /// up.
    /// </summary>
    private IEnumerator dropCoinsDelayed(float delay, Vector3 where, int number)
    {
        yield return new WaitForSeconds(delay);
        if ( PhotonNetwork.isMasterClient )
        {
            for (int i = 0; i<number; i++) {
                PhotonNetwork.InstantiateSceneObject(coin.name, where + new Vector3(Random.Range(-2, 2), 0.5f, Random.Range(-2, 2)), Quaternion.identity, 0, null);
            }
        }
        else
        {
            this.photonView.RPC("dropCoins", PhotonTargets.MasterClient, where, number);
        }
    }

    [PunRPC]
    public void dropCoins(Vector3 where, int number)
    { 
        this.StartCoroutine(this.dropCoinsDelayed(0.1f, where, number));
    }

    /// <summary>
    /// Death position saved by afterRespawn for the deferred drop in FixedUpdate.
    /// </summary>
    Vector3 _oldPos;

    public void afterRespawn(Vector3 oldPos, bool wasItPvpKill)
    {
        if (dsc == null)
        {
            dsc = GetComponent<dropperSCore>();
        }
        _oldPos = oldPos;
        // Integer range gives 0, 1 or 2 coins, dropped on the next physics step.
        needToDropCoins = Random.Range(0, 3);
        this.m_collider.enabled = true;

        Debug.Log ("afterRespawn");
        // Emission is on only around Emit, so the portal effect bursts 50 particles once instead
        // of running on.
        this.respawnPS.enableEmission = true;
        this.respawnPS.Emit (50);
        this.respawnPS.enableEmission = false;

        Debug.Log ( "afterRespawn " + vppdh.m_CurrentHealth );
        playerState = playerStates.standing;

		int n = AH.numberOfPlayers ();
		Debug.Log ( "numberofplayers " + n );
		Transform aimTransform=null;
		
		//find a random target in the array that isnt the enemy itself.
		if ( n > 1 ){
			// Up to 100 random picks for a player other than this one; if every pick lands on this
			// transform the target ends up null.
			for ( int i = 0 ; i < 100 ; i ++ ){
				aimTransform = AH.nthPlayer( Random.Range ( 0, n ));
				if ( aimTransform == transform ){
					//not our transform as aim..
				}else{
					//must be a different player.
					break;
				}
			}
			if ( aimTransform == transform ){
				aimTransform=null;
			}
		}

        // Spawn points are found by tag once and then cached.
        if(respawnPoints == null)
        {
            respawnPoints = GameObject.FindGameObjectsWithTag("respawnPoint");
        }

        int respawnIndex = Random.Range(0, respawnPoints.Length);
        // Re-rolls until the index differs from the previous respawn, unless there is only one
        // point; moving the parent controller carries this child with it.
        while (respawnIndex == previousRespawnIndex && respawnPoints.Length > 1)
        {
            respawnIndex = Random.Range(0, respawnPoints.Length);
        }
        transform.parent.position = respawnPoints[respawnIndex].transform.position;
        previousRespawnIndex = respawnIndex;

        // A player-versus-player kill drops two more coins at once, besides the random ones queued
        // above.
        if (wasItPvpKill)
        {
            this.dropCoins(oldPos, 2);
        }
    }
}
