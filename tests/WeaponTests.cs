/*
 * Runs the game engine in-process. The first test goes through Host.Run like the other suites. The
 * rest load a level with Level, poke components and static DataHolder fields directly, and advance
 * time with Wait, Frames or RunFrame. Sharing one engine makes tests order-sensitive, so each
 * leaves the room on Dispose, and tests that change DataHolder settings or weapon data restore
 * them in finally blocks.
 */
using System;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static EngineInProcess;

/// <summary>
/// Tests in one xUnit collection never run in parallel, which keeps them from racing on the single
/// engine.
/// </summary>
[Collection("Engine in-process")]
public class WeaponTests : IDisposable
{
	/// <summary>
	/// xUnit calls Dispose after every test; the short wait lets leaving the room take effect
	/// before the next Level.
	/// </summary>
	public void Dispose() { PhotonNetwork.LeaveRoom(); Wait(0.05f); }

	/// <summary>
	/// Invokes the button's onClick listeners directly, with no pointer event or frame in between.
	/// </summary>
	static void Click(string path) { Program.Find(path).GetComponent<Button>().onClick.Invoke(); }

	[Fact]
	public void WeaponControlsScopeTiersAndTutorialsInTheGame()
	{
		const string IV = "InventoryViewController(Clone)/Help", C = "CreateGameViewController(Clone)/", M = "RootUI/MainPanel", T = "RootUI/TutorialScreen";
		// Key Alpha4 selects the sniper, two shots drop ammo from 5 to 3, Scope turns the scope
		// on, and the 3.5 second wait covers the respawn before another shot.
		string o = Host.Run($"click Canvas/Inventory\nclick {IV}/Next\nclick {IV}/Next\nshow {IV}\nclick {IV}/Previous\nshow {IV}\nclick {IV}/Skip\n" +
			$"click InventoryViewController(Clone)/Close\nclick Canvas/Play\nclick {C}Modes/DeathMatch\ntype {C}RoomName W\nclick {C}Create\nwait 1\nshow Player/FPSCamera\nkey Alpha4\n" +
			$"click {M}/Fire\nwait 0.5\nclick {M}/Fire\nwait 0.5\nclick {M}/Scope\nshow {M}\nsend Player Damage2 1\nwait 3.5\nshow Player/FPSCamera\nshow {M}\nclick {M}/Fire\nwait 0.5\n" +
			$"show {M}/Ammo\nclick {M}/Help\nclick {T}/Next\nshow {T}\nclick {T}/Previous\nshow {T}\nclick {T}/Next\nclick {T}/Next\nclick {T}/Next\nshow RootUI", Host.NewDataDir()).Replace("\r", "");
		Assert.Contains(IV + "/Step3 = Buy ammo for your guns with gold.\n", o);
		Assert.Contains(IV + "/Step2 = Unlock a locked item with gold.\n", o);
		Assert.Contains("Player/FPSCamera/1Axe/axe_tier1(Clone)\n", o);
		// Respawned with the sniper in hand, its Scope button shows again.
		Assert.Contains("Player/FPSCamera\nPlayer/FPSCamera/4Sniper\n", o);
		// Splits on each "RootUI/MainPanel" header line. ui[1] is the scoped dump, ui[2] is the
		// post-respawn dump plus the tutorial output after it, and ui[3] is the final RootUI dump.
		string[] ui = o.Split(M + "\n");
		Assert.Contains(M + "/LookPadSniper/ScopeOff\n", ui[1]);
		foreach (string e in new[] { "LookPad", "Fire", "Reload", "Zoom", "Ammo = Ammo Count - 3", "Scope" })
		{
			Assert.DoesNotContain(M + "/" + e + "\n", ui[1]);
			Assert.Contains(M + "/" + e + "\n", ui[2]);
		}
		Assert.DoesNotContain("TeamScore", ui[1] + ui[2]);
		// The shot after respawn takes ammo from 3 to 2.
		Assert.Contains(M + "/Ammo = Ammo Count - 2\n", ui[2]);
		Assert.Contains(T + "/Step2 = Fire shoots, Reload reloads\n", ui[2]);
		Assert.Contains(T + "/Step1 = Drag the left pad to move\n", ui[2]);
		// Three Next clicks from the second step run past the last step, so the tutorial is gone
		// from the final dump.
		Assert.DoesNotContain(T, ui[3]);
	}

	[Fact]
	public void FireSpendsAmmoElseReloadsZoomTogglesAndTheAttackEndRecoils()
	{
		vp_FPPlayerEventHandler p = Level(0);
		p.CurrentWeaponIndex.Set(4);
		// With one spare round, Fire attacks and spends it. With none, the same button reloads
		// instead.
		DataHolder.ExtraAmmo = 1;
		Click("RootUI/MainPanel/Fire");
		Assert.Equal(0, DataHolder.ExtraAmmo);
		Assert.True(Scenes.FPSCamera.GetChild(0).GetComponent<AudioSource>().isPlaying);
		Assert.True(p.Attack.Active);
		Wait(0.25f);
		// Recoil is applied only when the attack ends. Pitch is still 0 at 0.25 s, reads 355 (5
		// degrees up) at 0.55 s, and has settled back to 359 half a second later.
		Assert.Equal(0f, Scenes.FPSCamera.localEulerAngles.x, 2);
		Wait(0.3f);
		Assert.False(p.Attack.Active);
		Assert.Equal(355f, Scenes.FPSCamera.localEulerAngles.x, 1);
		Wait(0.5f);
		Assert.Equal(359f, Scenes.SniperMode.fpsCamera.Pitch, 1);
		Click("RootUI/MainPanel/Fire");
		Assert.True(p.Reload.Active);
		Assert.False(p.Attack.Active);
		Click("RootUI/MainPanel/Zoom");
		Assert.True(p.Zoom.Active);
		Assert.Contains("Zoom", Scenes.SniperMode.fpsCamera.States);
		Click("RootUI/MainPanel/Zoom");
		Assert.False(p.Zoom.Active);
		Assert.DoesNotContain("Zoom", Scenes.SniperMode.fpsCamera.States);
		Transform sniper = Scenes.SniperMode.transform;
		// The Animator's Shoot flag lowers the sniper by 0.05 after one frame and returns it to 0
		// when cleared.
		foreach (bool shoot in new[] { true, false })
		{
			sniper.GetComponent<Animator>().SetBool("Shoot", shoot);
			EngineHost.RunFrame();
			Assert.Equal(shoot ? -0.05f : 0f, sniper.localPosition.y, 3);
		}
	}

	[Fact]
	public void ScopeHidesTheUIAndSwapsPadsAndCamerasUntilOffOrRespawn()
	{
		Level(1).CurrentWeaponIndex.Set(4);
		Frames(1);
		ORSniperMode m = Scenes.SniperMode;
		// Toggling on, off, then on checks the switch is reversible and leaves the scope on for
		// the death check.
		foreach (bool on in new[] { true, false, true })
		{
			m.SetSniperMode(on);
			Assert.All(m.ufpsUIElements, e => Assert.Equal(!on, e.activeSelf));
			Assert.Equal(!on, m.zoomBtn.activeSelf);
			Assert.Equal(!on, m.lookPad.activeSelf);
			Assert.Equal(on, m.lookPadSniper.activeSelf);
			Assert.Equal(on, m.sniperCanvas.enabled);
			Assert.Equal(!on, m.uiCamera.enabled && m.weaponCamera.enabled && m.chatCamera.enabled);
			Assert.Equal(on, m.fpsCamera.States.Contains("Sniper"));
		}
		// Lethal damage hides the sniper object and zoom button at once. After the 3.2 second
		// respawn the scope is forced off and both come back.
		Scenes.Player.GetComponent<vp_PlayerDamageHandler>().Damage2(1000f);
		Frames(1);
		Assert.False(m.gameObject.activeSelf || m.zoomBtn.activeSelf);
		Wait(3.2f);
		Assert.False(m.lookPadSniper.activeSelf);
		Assert.DoesNotContain("Sniper", m.fpsCamera.States);
		Assert.True(m.gameObject.activeSelf && m.zoomBtn.activeSelf);
	}

	[Fact]
	public void OnlyAnEquippedUnlockedWeaponLoadsItsTierPrefab()
	{
		ZALVITIAInventoryItemData pistol = DataHolder.ORWeapons["Pistol"];
		bool locked = pistol.IsLocked;
		int slot = pistol.ParentSlotIndex;
		pistol.IsLocked = false;
		try
		{
			// Slot -1 means unequipped, which loads the generic WeaponModel. Slot 0 loads the
			// tier-1 prefab.
			foreach (int s in new[] { -1, 0 })
			{
				pistol.ParentSlotIndex = s;
				vp_FPPlayerEventHandler p = Level(0);
				p.CurrentWeaponIndex.Set(2);
				Wait(0.05f);
				Assert.NotNull(Scenes.FPSCamera.Find(s < 0 ? "2Pistol/WeaponModel(Clone)" : "2Pistol/pistol_tier1(Clone)"));
			}
		}
		finally { pistol.IsLocked = locked; pistol.ParentSlotIndex = slot; }
	}

	[Fact]
	public void MusicStartsAndEffectsPlayOnlyWhenEnabled()
	{
		bool music = DataHolder.isMusicEnabled, sfx = DataHolder.isSfxEnabled;
		try
		{
			foreach (bool on in new[] { true, false })
			{
				DataHolder.isMusicEnabled = DataHolder.isSfxEnabled = on;
				Level(0);
				soundMAnager s = Scenes.ScriptHolder.GetComponent<soundMAnager>();
				Assert.Equal(on, s.Musics[0].isPlaying);
				soundMAnager.playCoinSound();
				// The squid die sound plays SquidSounds[0], and like the coin sound it plays only
				// when effects are enabled.
				soundMAnager.playEnemySound(aiScript.aiName.squid, soundMAnager.enemySoundType.die);
				Assert.Equal(on, s.CoinSound.isPlaying && s.SquidSounds[0].isPlaying);
			}
		}
		finally { DataHolder.isMusicEnabled = music; DataHolder.isSfxEnabled = sfx; }
	}

	[Fact]
	public void TutorialStaysAtTheFirstStepEndsAfterTheLastAndTheHelpButtonPulses()
	{
		Level(0);
		Transform help = Program.Find("RootUI/MainPanel/Help").transform;
		float max = 0f, min = 9f;
		// Samples 65 frames of the Help button's scale to find the pulse range, which must span 1
		// to 1.2.
		for (int i = 0; i < 65; i++, EngineHost.RunFrame()) { max = Mathf.Max(max, help.localScale.x); min = Mathf.Min(min, help.localScale.x); }
		Assert.Equal(1.2f, max, 3);
		Assert.Equal(1f, min, 3);
		ZALVITIATutorial t = Scenes.Stats.tutorialScreen.GetComponent<ZALVITIATutorial>();
		Click("RootUI/MainPanel/Help");
		// Opening the tutorial disables mobile input for the player.
		Assert.False(Scenes.Player.GetComponent<vp_InputMobile>().enabled);
		// PreviousStep on the first step stays there instead of wrapping.
		t.PreviousStep();
		Assert.True(t.tutorialSteps[0].activeSelf);
		// Calling NextStep once per step runs past the last one, which resets currentStep to 0 and
		// hides every step.
		for (int i = 0; i < t.tutorialSteps.Length; i++) t.NextStep();
		Assert.Equal(0, t.currentStep);
		Assert.All(t.tutorialSteps, s => Assert.False(s.activeSelf));
	}
}
