// The scene builders (engine scenes are not written as files): build index 0 is the menu,
// 1..4 the maps, all one small arena. They create only what the scripts look up.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>
	/// Maps[i] is registered as build index i+1.
	/// </summary>
	public static readonly string[] Maps = { "Fantasy", "Port", "Undead", "Racer" };
	public static Transform Canvas;
	public static GameObject MenuObject, Soldier;

	public static void Register()
	{
		EngineHost.RegisterScene(0, "Menu", BuildMenu);
		for (int i = 0; i < Maps.Length; i++)
		{
			int index = i + 1;
			// Index is copied on each pass because a lambda capturing the loop variable i would
			// see its final value, 4.
			EngineHost.RegisterScene(index, Maps[i], () => BuildLevel(index));
		}
	}

	public static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		var go = new GameObject(name, components);
		// SetParent with worldPositionStays false keeps the new object's local position and scale
		// unchanged.
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	public static GameObject UI(string name, Transform parent, float x, float y, float w, float h, params Type[] components)
	{
		// The RectTransform is added first so the cast below succeeds. Other components are added
		// only after the position and size are set.
		GameObject go = Obj(name, parent, typeof(RectTransform));
		var rt = (RectTransform)go.transform;
		rt.anchoredPosition = new Vector2(x, y);
		rt.sizeDelta = new Vector2(w, h);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// Buttons are 160x60 and have a child "Text" showing the name. A null onClick adds no
	/// listener; LevelWeapons passes null for its Fire, Reload and Zoom buttons, which get an
	/// ORUFPSUIBtnHelper instead.
	/// </summary>
	public static Button Btn(string name, Transform parent, float x, float y, Action onClick)
	{
		GameObject go = UI(name, parent, x, y, 160, 60, typeof(Image), typeof(Button));
		UI("Text", go.transform, 0, 0, 160, 60, typeof(Text)).GetComponent<Text>().text = name;
		var b = go.GetComponent<Button>();
		if (onClick != null) b.onClick.AddListener(() => onClick());
		return b;
	}

	public static Text Txt(string name, Transform parent, float x, float y)
	{
		return UI(name, parent, x, y, 300, 40, typeof(Text)).GetComponent<Text>();
	}

	/// <summary>
	/// A 300x40 text with component T added to it, such as UpdateGold for the gold label.
	/// </summary>
	public static T Label<T>(string name, Transform parent, float x, float y) where T : Component
	{
		return Txt(name, parent, x, y).gameObject.AddComponent<T>();
	}

	static void BuildMenu()
	{
		// MenuObject, Canvas and Soldier are set before MenuParts, because the parts place buttons
		// on Canvas, parent objects to MenuObject and give Soldier to the skin list.
		MenuObject = Obj("Menu", null, typeof(NetworkMenu), typeof(MainMenuManager));
		Canvas = UI("Canvas", null, 640, 360, 1280, 720, typeof(Canvas)).transform;
		GameObject name = UI("PlayerName", Canvas, 0, 300, 400, 50, typeof(Image), typeof(InputField), typeof(ZALVITIAUpdatePlayerName));
		name.GetComponent<InputField>().onEndEdit.AddListener(name.GetComponent<ZALVITIAUpdatePlayerName>().SetPlayerName);
		Label<UpdateGold>("Gold", Canvas, 500, 300);
		Label<UpdateExtraAmmo>("Ammo", Canvas, 500, 250);
		Label<UpdateAchievementPoints>("Points", Canvas, 500, 200);
		GameObject tips = Obj("Tips", Canvas, typeof(tk2dTextMesh));
		tips.AddComponent<ZALVITIATips>().tipsLabel = tips.GetComponent<tk2dTextMesh>();
		Obj("PlayersOnline", Canvas, typeof(tk2dTextMesh)).AddComponent<UpdateOnlineStats>().statType = UpdateOnlineStats.OnlineStatType.playersOnline;
		Obj("RoomsAvailable", Canvas, typeof(tk2dTextMesh)).AddComponent<UpdateOnlineStats>().statType = UpdateOnlineStats.OnlineStatType.roomsAvailable;
		Soldier = Obj("Soldier", null, typeof(MeshRenderer));
		Soldier.tag = "soldier";
		Soldier.AddComponent<ZALVITIAUpdateMenuSkin>();
		GameObject zombies = Obj("MenuZombies", null);
		// Built inactive, so the speed is set before Awake, as a scene's saved value is.
		zombies.SetActive(false);
		for (int i = 0; i < 3; i++)
		{
			GameObject z = Obj("MenuZombie", zombies.transform, typeof(Animator));
			// The three zombies stand at x -45, -44.6 and -44.2, with z 2, 3 and 4.
			z.transform.localPosition = new Vector3(-45f + i * 0.4f, -13.5f, 2f + i);
			z.AddComponent<ZALVITIAMenuZombieHelper>().speed = 0.5f;
		}
		zombies.SetActive(true);
		MenuParts();
	}

	static void BuildLevel(int index)
	{
		LevelParts(index);
	}

	static partial void MenuStore();
	static partial void MenuSkins();
	static partial void MenuInventory();
	static partial void MenuAchievements();
	static partial void MenuLobby();
	static partial void LevelMatch(int index);
	static partial void LevelCombat(int index);
	static partial void LevelWeapons(int index);

	static void MenuParts() { MenuStore(); MenuSkins(); MenuInventory(); MenuAchievements(); MenuLobby(); }
	/// <summary>
	/// The order matters: LevelMatch sets the static fields that LevelCombat and LevelWeapons read.
	/// </summary>
	static void LevelParts(int index) { LevelMatch(index); LevelCombat(index); LevelWeapons(index); }
}
