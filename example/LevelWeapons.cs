// Level scenes (1..4), the weapons part: fire, reload, zoom and scope buttons, the scope UI, weapon models,
// fire sounds and position correctors, the level's sounds, and the in-game tutorial screen with its pulsing help button.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Runs after LevelMatch, because it relies on SniperMode, MainPanel, FPSCamera and
	/// ScriptHolder being set.
	/// </summary>
	static partial void LevelWeapons(int index)
	{
		string[] names = { "Fire", "Reload", "Zoom" }, actions = { "Attack", "Reload", "Zoom" };
		GameObject[] ui = SniperMode.ufpsUIElements;
		// Fire, Reload and Zoom stack at x 560 with y -300, -230 and -160. They fill
		// ufpsUIElements[0..2], and all three use the shooter of "1Axe".
		for (int i = 0; i < 3; i++)
		{
			ORUFPSUIBtnHelper h = Btn(names[i], MainPanel, 560, -300 + 70 * i, null).gameObject.AddComponent<ORUFPSUIBtnHelper>();
			h.ActionName = actions[i];
			h.shooter = FPSCamera.GetChild(0).GetComponent<vp_FPWeaponShooter>();
			ui[i] = h.gameObject;
		}
		// Slot 3 is the ammo label. With the team score in slot 4, every slot of the array is now
		// set.
		ui[3] = Label<UpdateExtraAmmo>("Ammo", MainPanel, -480, 320).gameObject;
		// Scope sits 70 above Zoom (-90 vs -160) and starts hidden.
		SniperMode.zoomBtn = Btn("Scope", MainPanel, 560, -90, () => SniperMode.SetSniperMode(true)).gameObject;
		SniperMode.zoomBtn.SetActive(false);
		// ScopeOff is a child of the sniper look pad, so it shows only while that pad is active.
		Btn("ScopeOff", SniperMode.lookPadSniper.transform, 560, -300, () => SniperMode.SetSniperMode(false));

		GameObject model = Resources.Load<GameObject>("WeaponModel");
		AudioClip clip = Resources.Load<AudioClip>("Sounds/beep");
		// WeaponCamera has no vp_FPWeapon and is skipped. Only the four weapons receive the model,
		// sound and corrector.
		foreach (Transform w in FPSCamera)
		{
			if (!w.GetComponent<vp_FPWeapon>()) continue;
			w.GetComponent<vp_FPWeapon>().WeaponPrefab = model;
			w.gameObject.AddComponent<AudioSource>();
			w.GetComponent<vp_FPWeaponShooter>().SoundFire = clip;
			WeaponPositionCorrector c = w.gameObject.AddComponent<WeaponPositionCorrector>();
			c.animator = w.gameObject.AddComponent<Animator>();
			c.correctedPosition = new Vector3(0f, -0.05f, 0.1f);
		}

		GameObject box = Obj("Sounds", ScriptHolder.transform);
		// Adds n AudioSources, each playing the beep clip, to the shared "Sounds" object. In total
		// this is 3 + 4 + 6×4 + 6 = 37 sources.
		Func<int, AudioSource[]> src = n =>
		{
			var a = new AudioSource[n];
			for (int i = 0; i < n; i++) { a[i] = box.AddComponent<AudioSource>(); a[i].clip = clip; }
			return a;
		};
		soundMAnager s = ScriptHolder.GetComponent<soundMAnager>();
		s.Musics = src(3);
		foreach (AudioSource m in s.Musics) m.loop = true;
		// There is one weapon sound per Weapons entry.
		s.WeaponSounds = src(Weapons.Length);
		// Index 0 is the death sound, 1..3 the attack sounds.
		s.DragonSounds = src(4); s.CreeperSounds = src(4); s.SkeletonSounds = src(4);
		s.SlimeSounds = src(4); s.SpiderSounds = src(4); s.SquidSounds = src(4);
		AudioSource[] one = src(6);
		s.DoorSound = one[0]; s.BoxSound = one[1]; s.CoinSound = one[2]; s.HealthSound = one[3]; s.AmmoSound = one[4]; s.TeleportSound = one[5];

		GameObject screen = UI("TutorialScreen", RootUI, 0, 0, 1280, 720, typeof(Image));
		ZALVITIATutorial tut = screen.AddComponent<ZALVITIATutorial>();
		string[] steps = { "Drag the left pad to move", "Fire shoots, Reload reloads", "Zoom or Scope to aim" };
		tut.tutorialSteps = new GameObject[steps.Length];
		// Every step text sits at the same position and starts inactive. The tutorial shows them
		// one at a time.
		for (int i = 0; i < steps.Length; i++)
		{
			Text t = Txt("Step" + (i + 1), screen.transform, 0, 100);
			t.text = steps[i];
			(tut.tutorialSteps[i] = t.gameObject).SetActive(false);
		}
		Btn("Previous", screen.transform, -300, -300, tut.PreviousStep);
		// Next past the last step ends the tutorial (back at step 0) and turns the screen off, as Skip does.
		Btn("Next", screen.transform, 0, -300, () => { tut.NextStep(); if (tut.currentStep == 0) Stats.tutorialScreenOff(); });
		Btn("Skip", screen.transform, 300, -300, () => { tut.SkipTutorial(); Stats.tutorialScreenOff(); });
		// The screen stays off until Help turns it on. statScript holds it for its screen on/off
		// calls.
		screen.SetActive(false);
		Stats.tutorialScreen = screen;
		// The Help button pulses, using pulseAmount 1.2.
		Btn("Help", MainPanel, 400, 320, () => { Stats.tutorialScreenOn(); tut.StartTutorial(); }).gameObject.AddComponent<Pulse>().pulseAmount = 1.2f;
	}
}
