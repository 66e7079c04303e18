// Level scenes (1..4), the match part: the UFPS player and its weapons, touch pad and jump button,
// score, clock and pause UI, script holders, messenger, sniper mode, spawn points and the arena.
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	// UFPS weapon objects are "<i+1><name>" under Player/FPSCamera; the first is active.
	public static readonly string[] Weapons = { "Axe", "Pistol", "Shotgun", "Sniper" };
	/// <summary>
	/// Set by LevelMatch and read by the other level parts: LevelWeapons uses FPSCamera, MainPanel,
	/// RootUI, ScriptHolder, Stats and SniperMode, and LevelCombat uses Player and ScriptHolder.
	/// LevelParts therefore calls LevelMatch first.
	/// </summary>
	public static GameObject Player, ScriptHolder, SyncedScriptHolder, Arena;
	public static Transform FPSCamera, RootUI, MainPanel;
	public static statScript Stats;
	public static ORSniperMode SniperMode;

	/// <summary>
	/// Creates a root object (no parent) with the given components, then sets its tag and its world
	/// position.
	/// </summary>
	static GameObject Tagged(string name, string tag, Vector3 pos, params System.Type[] types)
	{
		GameObject go = Obj(name, null, types);
		go.tag = tag;
		go.transform.position = pos;
		return go;
	}

	static partial void LevelMatch(int index)
	{
		Player = Tagged("Player", "Player", Vector3.zero, typeof(vp_FPController), typeof(vp_FPPlayerEventHandler), typeof(vp_PlayerDamageHandler), typeof(PCmover), typeof(vp_InputMobile));
		FPSCamera = Obj("FPSCamera", Player.transform, typeof(Camera), typeof(vp_FPCamera)).transform;
		// Weapon i is named i+1 followed by Weapons[i], so i=3 gives "4Sniper", the name that
		// SniperMode is found by below. Only "1Axe" starts active. The weapons are created before
		// WeaponCamera, so FPSCamera's child 0 is "1Axe", which LevelWeapons uses for the shooter.
		for (int i = 0; i < Weapons.Length; i++)
			Obj((i + 1) + Weapons[i], FPSCamera, typeof(vp_FPWeapon), typeof(vp_FPWeaponShooter), typeof(ZALVITIASetupTier)).SetActive(i == 0);
		GameObject weaponCam = Obj("WeaponCamera", FPSCamera, typeof(Camera));

		// The root canvas is 1280x720. The UI positions that follow are anchoredPosition offsets
		// in that layout.
		RootUI = UI("RootUI", null, 640, 360, 1280, 720, typeof(Canvas)).transform;
		GameObject uiCam = Obj("UICamera", RootUI, typeof(Camera));
		MainPanel = UI("MainPanel", RootUI, 0, 0, 1280, 720).transform;
		// The normal look pad covers a 640-wide strip starting at the centre. The sniper pad
		// covers the whole screen and starts inactive. SniperMode receives both pads below.
		GameObject lookPad = UI("LookPad", MainPanel, 320, 0, 640, 720);
		GameObject lookPadSniper = UI("LookPadSniper", MainPanel, 0, 0, 1280, 720);
		lookPadSniper.SetActive(false);
		UI("AnchorBottomLeft", MainPanel, -440, -200, 300, 300, typeof(Image), typeof(vp_UITouchController));
		GameObject right = UI("AnchorBottomRight", MainPanel, 440, -200, 300, 300);
		UI("JumpButton", right.transform, 80, 80, 100, 100, typeof(Image), typeof(vp_UITouchButton));
		// The time label is used twice: as the countdown's timeLeftLabel and as
		// SniperMode.timeLeft.
		Text score = Txt("Score", MainPanel, 0, 320), time = Txt("TimeLeft", MainPanel, 0, 280);
		GameObject team = UI("TeamScore", MainPanel, 0, 240, 300, 40);
		Text blue = Txt("Blue", team.transform, -80, 0), red = Txt("Red", team.transform, 80, 0);
		Button pause = Btn("Pause", MainPanel, 560, 320, () => PauseViewController.Instance.PresentViewController());
		GameObject chatCam = Obj("ChatCamera", RootUI, typeof(Camera));
		Canvas sniperCanvas = Obj("SniperCanvas", null, typeof(Canvas)).GetComponent<Canvas>();
		sniperCanvas.enabled = false;

		// The scoreboard of statScript.statOn (statistics camera, game-over label, rows).
		GameObject stCam = UI("StatCamera", RootUI, 0, 0, 1280, 720, typeof(Camera));
		// The scoreboard camera stays off until statScript, which receives it below, uses it.
		stCam.SetActive(false);
		GameObject stGameOver = Txt("GameOver", stCam.transform, 0, 300).gameObject;
		stGameOver.GetComponent<Text>().text = "GAME OVER";
		StatisticsView sv = UI("Statistics", stCam.transform, 0, 0, 600, 500, typeof(StatisticsView)).GetComponent<StatisticsView>();
		// Rows go directly under the Statistics object itself.
		sv.content = sv.transform;
		GameObject templates = Obj("Templates", RootUI);
		// Templates is inactive, so the Row text serves only as a prefab and is never shown in
		// place.
		templates.SetActive(false);
		sv.labelPrefab = Txt("Row", templates.transform, 0, 0);

		// The name "scriptHolder" matters: NetworkManager finds this object with
		// GameObject.Find("scriptHolder") to reach its spawner.
		ScriptHolder = Obj("scriptHolder", null, typeof(PhotonView), typeof(statScript), typeof(aiHelper), typeof(spawner), typeof(soundMAnager), typeof(hiderSeekerStats));
		Stats = ScriptHolder.GetComponent<statScript>();
		Stats.vpfpims = Player.GetComponent<vp_InputMobile>();
		Stats.sv = sv;
		Stats.stCam = stCam;
		Stats.stGameOver = stGameOver;
		// The back button handed to statScript is the Pause button's object.
		Stats.BackBtn = pause.gameObject;

		// The PhotonView on this object carries the clock's OnPhotonSerializeView data and its
		// GameOver RPC.
		SyncedScriptHolder = Obj("syncedScriptHolder", null, typeof(PhotonView), typeof(MainCountdownAndOtherNetworkStuff));
		SyncedScriptHolder.GetComponent<MainCountdownAndOtherNetworkStuff>().timeLeftLabel = time;

		ZALVITIAScoreSyncer syncer = Obj("ZALVITIAScoreSyncer", null, typeof(PhotonView), typeof(ZALVITIAScoreSyncer)).GetComponent<ZALVITIAScoreSyncer>();
		syncer.localScoreUI = score;
		syncer.blueTeamScoreUI = blue;
		syncer.redTeamScoreUI = red;

		ZALVITIAOnScreenMessenger messenger = Obj("OnScreenMessenger", RootUI, typeof(ZALVITIAOnScreenMessenger)).GetComponent<ZALVITIAOnScreenMessenger>();
		messenger.currentCanvas = RootUI.GetComponent<Canvas>();
		// The message sample is a child of the messenger and sits 100 above the canvas centre.
		messenger.textSample = UI("Message", messenger.transform, 0, 100, 600, 40, typeof(ZALVITIAOnScreenMessage)).GetComponent<ZALVITIAOnScreenMessage>();

		// On the sniper weapon: its Scope button shows while the sniper is wielded.
		SniperMode = FPSCamera.Find("4Sniper").gameObject.AddComponent<ORSniperMode>();
		SniperMode.fpsCamera = FPSCamera.GetComponent<vp_FPCamera>();
		SniperMode.playerEh = Player.GetComponent<vp_FPPlayerEventHandler>();
		SniperMode.weaponCamera = weaponCam.GetComponent<Camera>();
		SniperMode.uiCamera = uiCam.GetComponent<Camera>();
		SniperMode.chatCamera = chatCam.GetComponent<Camera>();
		SniperMode.sniperCanvas = sniperCanvas;
		SniperMode.lookPad = lookPad;
		SniperMode.lookPadSniper = lookPadSniper;
		// The UI element slots 0..3 are filled by LevelWeapons. The array therefore needs five
		// entries when it is created below.
		SniperMode.timeLeft = time.gameObject;
		// [0..3] fire, reload and other UFPS UI (weapons part); [4] the team scores, hidden outside Team Death Match.
		SniperMode.ufpsUIElements = new GameObject[] { null, null, null, null, team };

		Tagged("particlesPortal", "particlesPortal", Vector3.zero, typeof(ParticleSystem));
		// There are two spawn points. NetworkManager picks one with Random.Range(0, 2), which
		// returns 0 or 1, and moves the object named "Player" there.
		Tagged("respawnPoint", "respawnPoint", new Vector3(-8, 0, -8));
		Tagged("respawnPoint", "respawnPoint", new Vector3(8, 0, 8));
		// The Arena stays at the origin. NetworkManager.level points to it, so in Zombies mode
		// spawnInRoom gets (0, 0).
		Arena = Obj("Arena", null, typeof(initialCoins));
		Arena.GetComponent<initialCoins>().coin = Resources.Load<GameObject>("Coin");
		Arena.GetComponent<initialCoins>().level = Arena;
		// NetworkManager is created last. Its Start, which uses playerPrefab and level, runs after
		// this builder has set them.
		NetworkManager nm = Obj("NetworkManager", null, typeof(NetworkManager)).GetComponent<NetworkManager>();
		nm.playerPrefab = Resources.Load<GameObject>("NetworkPlayer");
		nm.level = Arena.transform;
	}
}
