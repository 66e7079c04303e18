/*
 * Tests combat two ways: scripted runs through Host.Run whose printed scene dumps, Player.log and
 * saved PlayerPrefs.json are checked afterwards, and in-process tests that open a Photon room as
 * master or client and step frames by hand. Room and Leave bracket each in-process test so the
 * next starts in a new room with a new data folder and no dropped objects left over.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using static EngineInProcess;
using Object = UnityEngine.Object;

[Collection("Engine in-process")]
public class CombatTests
{
	/// <summary>
	/// Script that creates a room named Arena from the main menu; {0} takes extra clicks made
	/// before the name is typed, such as picking a mode.
	/// </summary>
	const string Level = "click Canvas/Play\nframes 5\n{0}type CreateGameViewController(Clone)/RoomName Arena\nclick CreateGameViewController(Clone)/Create\nframes 10\n";
	/// <summary>
	/// Path of the local player's avatar, the target of the ReceiveFrag sends.
	/// </summary>
	const string Avatar = "Player/NetworkPlayer(Clone)1004";

	/// <summary>
	/// Counts whole lines equal to the text, so a path with more after it, such as
	/// Enemy(Clone)[3]/Models, does not count for Enemy(Clone).
	/// </summary>
	static int Lines(string text, string line) { return Regex.Matches(text, "^" + Regex.Escape(line) + "$", RegexOptions.Multiline).Count; }

	// Zombies: the enemies of the two far corners and a zombie are shot at once; the enemy beside
	// the wounded player kills it (announced, own frag ignored), is shot and its coin is picked up;
	// the player respawns with full health and drops coins; a frag from Bob scores.
	[Fact]
	public void EnemiesAndZombiesDieCountAndPayThePlayerDiesRespawnsAndFragsScore()
	{
		string data = Host.NewDataDir();
		string o = Host.Run(string.Format(Level, "") + "show Enemy(Clone)[3]/Models\nsend Zombie(Clone) Damage2 1\nsend Enemy(Clone)[1] DamageThisEnemy 10 1\n" +
			"send Enemy(Clone)[2] DamageThisEnemy 10 1\nsend Player Damage2 0.97\nwait 4.5\nsend Enemy(Clone) DamageThisEnemy 10 1\nsend Enemy(Clone)[1] DamageThisEnemy 10 1\n" +
			"wait 1.8\nshow\nremote-player Bob\nsend " + Avatar + " ReceiveFrag 2\nwait 2\nshow", data).Replace("\r", "");
		Assert.Single(Regex.Matches(o, @"^Enemy\(Clone\)\[3\]/Models/(Dragon|Creeper|Skeleton|Slime|Spider|Squid)$", RegexOptions.Multiline));
		// shows[1] and shows[2] are the text after the first and the second bare show, split where
		// IAPManager(Clone) is printed.
		string[] shows = o.Split("IAPManager(Clone)\n");
		// The player's own name, read from the first Name line, is expected on both sides of the
		// kill message.
		string name = Regex.Match(o, @"/Name = (\S+)").Groups[1].Value;
		Assert.Contains("RootUI/Message(Clone) = " + name + " killed " + name + "\n", shows[1]);
		Assert.Contains("Score = SCORE - 10\n", shows[1]);
		Assert.Equal(0, Lines(o, "Enemy(Clone)"));
		Assert.Equal(1, Lines(shows[1], "Zombie(Clone)"));
		Assert.Equal(3, Lines(shows[1], "DroppedObject(Clone)"));
		Assert.Contains("Score = SCORE - 20\n", shows[2]);
		string log = File.ReadAllText(Path.Combine(data, "Player.log"));
		Assert.Single(Regex.Matches(log, "OnStart_Dead"));
		Assert.DoesNotContain("Trying to play sound effect", log);
		Assert.Contains("afterRespawn 1\n", log.Replace("\r", ""));
		// ints is the integer section of the saved PlayerPrefs; coins still lying in the second
		// dump are added to those collected, so the check holds however many were picked up.
		JObject ints = (JObject)JObject.Parse(File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")))["ints"];
		Assert.Equal(1, (int)ints["AllFrags"]);
		Assert.Equal(1, (int)ints["PlayersKilled"]);
		Assert.True((int)ints["gold"] >= 1);
		Assert.True(Lines(shows[2], "Coin(Clone)") + (int)ints["AllGoldCollected"] > 20);
		Assert.Equal((int)ints["gold"], (int)ints["AllGoldCollected"]);
	}

	[Fact]
	public void InTeamDeathMatchAFragScoresForTheTeamAndAnOwnFragIsIgnored()
	{
		string data = Host.NewDataDir();
		string o = Host.Run(string.Format(Level, "click CreateGameViewController(Clone)/Modes/TeamDeathMatch\n") + "remote-player Bob\nsend " + Avatar + " ReceiveFrag 2\n" +
			"send " + Avatar + " ReceiveFrag 1\nsend " + Avatar + " ReceiveFrag 2\nshow RootUI/MainPanel", data);
		// Of the three frags sent, two count: the local and red team scores both reach 20 and the
		// saved frag count is 2.
		Assert.Contains("Score = SCORE - 20\n", o);
		Assert.Contains("TeamScore/Red = 20\n", o);
		Assert.Equal(2, (int)JObject.Parse(File.ReadAllText(Path.Combine(data, "PlayerPrefs.json")))["ints"]["zalvitia_allfrags"]);
		Assert.Contains("RPC RefreshScores on view", File.ReadAllText(Path.Combine(data, "Player.log")));
	}

	static void Room(bool master)
	{
		// Each room gets a new data folder, sound effects off and a GUID as its name, so no room
		// from an earlier test is reused; the connection is made once, since PhotonNetwork keeps
		// it in static state.
		EngineHost.SetPaths(AppContext.BaseDirectory, Host.NewDataDir());
		DataHolder.isSfxEnabled = false;
		if (!PhotonNetwork.connected) { PhotonNetwork.ConnectUsingSettings("1"); Frames(1); }
		string name = Guid.NewGuid().ToString("N");
		// As a client the room is first added as a remote room on PhotonServer, then joined.
		if (master) PhotonNetwork.CreateRoom(name, null, null);
		else { PhotonServer.AddRemoteRoom(name, 0, 2); PhotonNetwork.JoinRoom(name); }
		Frames(1);
	}

	static void Serialize(GameObject enemy, PhotonStream stream)
	{
		// OnPhotonSerializeView is not public, so it is called by reflection; a stream made with
		// true is written, one made with false and bytes is read.
		typeof(aiScript).GetMethod("OnPhotonSerializeView", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(enemy.GetComponent<aiScript>(), new object[] { stream, new PhotonMessageInfo() });
	}

	static void Leave(params GameObject[] objects)
	{
		foreach (GameObject go in objects) Object.Destroy(go);
		Frames(1);
		// Dropped objects left by dead enemies are removed before leaving so the next test does
		// not find them.
		foreach (droppedObject d in Object.FindObjectsOfType<droppedObject>()) Object.Destroy(d.gameObject);
		PhotonNetwork.LeaveRoom();
		Frames(2);
	}

	[Fact]
	public void OnlyTheMasterAppliesEnemyDamageAndADeadEnemyStops()
	{
		var holder = new GameObject("scriptHolder", typeof(aiHelper), typeof(statScript));
		var target = new GameObject("Target");
		holder.GetComponent<aiHelper>().newPlayer(target.transform);
		Room(false);
		GameObject enemy = Object.Instantiate(Resources.Load<GameObject>("Enemy"), new Vector3(9, 0, 0), Quaternion.identity);
		var smoke = new GameObject("Smoke", typeof(ZALVITIADestroyThisTimed));
		smoke.GetComponent<ZALVITIADestroyThisTimed>().destroytimer = 0f;
		Frames(2);
		enemy.GetComponent<aiScript>().DamageThisEnemy(10, 1);
		Assert.True(smoke == null);
		Leave();
		Room(true);
		Frames(3);
		// As master the enemy moves toward the target at the origin, so its x falls from 9.
		float x = enemy.transform.position.x;
		Frames(3);
		Assert.True(enemy.transform.position.x < x);
		enemy.GetComponent<aiScript>().DamageThisEnemy(10, 1);
		Frames(2);
		x = enemy.transform.position.x;
		// A dead enemy must hold still for thirty frames and have its collider off.
		Frames(30);
		Assert.Equal(x, enemy.transform.position.x);
		Assert.False(enemy.GetComponent<Collider>().enabled);
		// A client joining later places the enemy where the master has it.
		var sent = new PhotonStream(true, null);
		Serialize(enemy, sent);
		// Set before destroying so the drop it leaves can be checked not to be money.
		enemy.GetComponent<objectDropper>().objectToDrop = objectDropper.ObjectToDropType.HealthAndAmmo;
		Object.Destroy(enemy);
		Frames(1);
		Assert.NotEqual(objectDropper.ObjectType.Money, Object.FindObjectOfType<droppedObject>().myType);
		Leave();
		Room(false);
		GameObject copy = Object.Instantiate(Resources.Load<GameObject>("Enemy"));
		Frames(1);
		// A new client copy reads the master's stream and must take the master's x.
		Serialize(copy, new PhotonStream(false, sent.ToArray()));
		Assert.Equal(x, copy.transform.position.x);
		Leave(copy, holder, target);
	}

	[Fact]
	public void ACoinTouchedByTwoPlayerCollidersPaysOnceAndZombieContactHurtsEveryThirdOfASecond()
	{
		Room(true);
		var syncer = new GameObject("ZALVITIAScoreSyncer", typeof(PhotonView), typeof(UnityEngine.UI.Text), typeof(ZALVITIAScoreSyncer));
		ZALVITIAScoreSyncer s = syncer.GetComponent<ZALVITIAScoreSyncer>();
		s.localScoreUI = s.blueTeamScoreUI = s.redTeamScoreUI = syncer.GetComponent<UnityEngine.UI.Text>();
		Physics.IgnoreLayerCollision(0, 30);
		var player = new GameObject("Player", typeof(vp_FPPlayerEventHandler), typeof(vp_PlayerDamageHandler), typeof(BoxCollider), typeof(Rigidbody)) { tag = "Player", layer = 9 };
		// A second collider on a child, so the coin is touched by two colliders of one player yet
		// must pay once.
		new GameObject("Avatar", typeof(BoxCollider)) { layer = 30 }.transform.SetParent(player.transform, false);
		int gold = DataHolder.AllGoldCollected;
		GameObject coin = Object.Instantiate(Resources.Load<GameObject>("DroppedObject"), new Vector3(1, 0, 0), Quaternion.identity);
		GameObject zombie = Object.Instantiate(Resources.Load<GameObject>("Zombie"), new Vector3(0, 0, 1), Quaternion.identity);
		Frames(60);
		Assert.Equal(gold + 1, DataHolder.AllGoldCollected);
		Assert.True(coin == null);
		vp_PlayerDamageHandler health = player.GetComponent<vp_PlayerDamageHandler>();
		Assert.Equal(0.7f, health.m_CurrentHealth, 4);
		// Dead inside the hitbox, then back at full health in the same place: the hits go on.
		health.m_CurrentHealth = 0f;
		Frames(30);
		health.m_CurrentHealth = 1f;
		Frames(30);
		Assert.True(health.m_CurrentHealth < 1f);
		Leave(syncer, player, zombie);
	}
}
