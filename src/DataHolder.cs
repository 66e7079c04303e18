/*
 * Keeps the player's settings, currency, progress counters and item catalogs in static state, most
 * of it stored in PlayerPrefs. Init must run first: it sets the level, grants first-run ammo,
 * reads the audio flags, skin and tile names, gold and ammo, and loads the skin textures and the
 * armor list. Setters write PlayerPrefs, save at once and then raise their change events. The
 * counter properties read PlayerPrefs on each access and fire achievements when a new value equals
 * a listed threshold. The skin, armor and weapon catalogs are built on first access from Resources
 * textures and JSON.
 */
using UnityEngine;
using System.Collections.Generic;


public static class DataHolder
{
	public static GameModes selectedGameMode= GameModes.DeathMatch;
	public static bool isMusicEnabled;
	public static bool isSfxEnabled;

	/// <summary>
	/// Init sets this before it loads gold, skins and armors, so it is already true while Init is
	/// still running.
	/// </summary>
	public static bool initialized;
	public static bool advertsQueried;

	/// <summary>
	/// Getter and Init both fall back to "bars", so an emptied value never reaches callers.
	/// </summary>
	private static string _selectedTileTextureName = "bars";
	public static string selectedWeaponName = string.Empty;

	public static string defaultSkinName = "Punch";

	private static List<string> _selectedWeaponNames = new List<string>();

	/// <summary>
	/// Static initializers run in text order, so defaultSkinName ("Punch") is already assigned
	/// here.
	/// </summary>
	private static string _selectedTextureName = defaultSkinName;
	public static List<string> selectedWeaponNames {
		get{
			return _selectedWeaponNames;	
		}
		private set {
			_selectedWeaponNames = value;
		}
	}

	/// <summary>
	/// Clamps the index to [0, Count], so out-of-range positions insert at an end: with 2 entries,
	/// position 5 appends and -3 inserts first. Duplicate names are not checked.
	/// </summary>
	public static void SetWeapon(string weaponName, int position){
		selectedWeaponNames.Insert (Mathf.Clamp (position, 0, selectedWeaponNames.Count), weaponName);
	}

	/// <summary>
	/// List.Remove drops only the first matching entry, so a name inserted twice needs two calls.
	/// </summary>
	public static void RemoveWeapon(string weaponName){
		selectedWeaponNames.Remove (weaponName);
	}
	public static string selectedTextureName {
		get {
			if (string.IsNullOrEmpty (_selectedTextureName)) {
				_selectedTextureName = defaultSkinName;
			}
			return _selectedTextureName;
		}
		// Persists and saves immediately, then passes the raw value to SkinChanged, even if it is
		// empty and the getter will later return the default.
		set {
			_selectedTextureName = value;
			PlayerPrefs.SetString ("selectedskin", _selectedTextureName);
			PlayerPrefs.Save ();
			if (SkinChanged != null) {
				SkinChanged (value);
			}
		}
	}
	public static string selectedTileTextureName {
		get {
			if (string.IsNullOrEmpty (_selectedTileTextureName)) {
				_selectedTileTextureName = "bars";
			}
			return _selectedTileTextureName;
		}
		set {
			_selectedTileTextureName = value;
			PlayerPrefs.SetString ("selectedtile", _selectedTileTextureName);
			PlayerPrefs.Save ();
		}
	}

	public static void Init()
	{
		selectedLevel = 1;
		// GetInt gives 0 for a missing key, so this branch runs only on the first launch and then
		// marks the flag.
		if (PlayerPrefs.GetInt ("firstrun") == 0) {
			firstRun = true;
			// Goes through the ExtraAmmo setter, which saves the value, so the reload of
			// "extraammo" below keeps the bonus.
			ExtraAmmo += 5;
			PlayerPrefs.SetInt ("firstrun", 1);
			PlayerPrefs.Save ();
		}
		// 0, which is also what a missing key reads as, means enabled, so music and sfx start on
		// by default.
		if (PlayerPrefs.GetInt ("music") == 0) {
			isMusicEnabled = true;
		} else {
			isMusicEnabled = false;
		}
		if (PlayerPrefs.GetInt ("sfx") == 0) {
			isSfxEnabled = true;
		} else {
			isSfxEnabled = false;
		}

		initialized = true;
		Debug.LogWarning ("Dataholder initialized");

		// A missing key reads as an empty string, and the selectedTextureName getter then falls
		// back to defaultSkinName.
		_selectedTextureName = PlayerPrefs.GetString ("selectedskin");
		// Passes the current value as the default, so a missing key keeps "bars".
		_selectedTileTextureName = PlayerPrefs.GetString ("selectedtile",_selectedTileTextureName);

		gold = PlayerPrefs.GetInt ("gold");
		extraAmmo = PlayerPrefs.GetInt ("extraammo");

		InitSkins ();

		InitORArmors ();


	}

	public static event System.Action<string> OnPlayerNameChanged;

	private static string playerName;

	/// <summary>
	/// An empty stored name is replaced by a generated one; the getter stores it but does not call
	/// Save.
	/// </summary>
	public static string PlayerName {
		get {
			if (PlayerPrefs.GetString ("playername") == string.Empty) {
				// The int form of Random.Range excludes its max, so the suffix runs from 1 to
				// 9999.
				playerName = "Player" + UnityEngine.Random.Range (1, 10000);
				PlayerPrefs.SetString ("playername", playerName);
			
			} else {
				playerName = PlayerPrefs.GetString ("playername");
			}
			return playerName;	
		}
		set {
			// Both branches store the name, push it to PhotonNetwork.playerName, save and raise
			// OnPlayerNameChanged; the only difference is truncation.
			if (value.Length <= 14) {
				playerName = value;
				PhotonNetwork.playerName = playerName;
				PlayerPrefs.SetString ("playername", playerName);
				PlayerPrefs.Save ();
				if (OnPlayerNameChanged != null) {
					OnPlayerNameChanged (playerName);
				}
			} else {
				// Keeps the first 14 characters: a 20-character name loses the 6 characters from
				// index 14 on.
				value = value.Remove (14, value.Length - 14);
				playerName = value;
				PhotonNetwork.playerName = playerName;
				PlayerPrefs.SetString ("playername", playerName);
				PlayerPrefs.Save ();
				if (OnPlayerNameChanged != null) {
					OnPlayerNameChanged (playerName);
				}
			}

		}
	}
	public static int selectedLevel;
	/// <summary>
	/// Changes only through AddGold and PayGold, which both persist it and raise GoldChanged.
	/// </summary>
	private static int gold;
	public static int Gold {
		get {
			return gold;
		}
	}

	private static bool firstRun;

	public static bool isFirstRun {
		get {
			return firstRun;
		}
	}

	private static int extraAmmo;
	public static int ExtraAmmo {
		get {
			return extraAmmo;
		}
		set {
			extraAmmo = value;
			PlayerPrefs.SetInt ("extraammo", extraAmmo);
			PlayerPrefs.Save ();
			if (ExtraAmmoChanged != null) {
				ExtraAmmoChanged (extraAmmo);
			}
		}
	}
	public static event System.Action<int> GoldChanged;
	public static event System.Action<int> ExtraAmmoChanged;
	public static event System.Action<string> SkinChanged;
	/// <summary>
	/// Does not check the sign of amount, and does not update AllGoldCollected.
	/// </summary>
	public static void AddGold(int amount){
		gold += amount;
		PlayerPrefs.SetInt ("gold", gold);
		PlayerPrefs.Save ();
		if (GoldChanged != null) {
			GoldChanged (gold);
		}
	}

	public static int GoldSpent {
		get {
			return PlayerPrefs.GetInt ("GoldSpent");
		}
		set {
			PlayerPrefs.SetInt ("GoldSpent", value);
			PlayerPrefs.Save ();
		}
	}

	public static int MatchesPlayed {
		get {
			return PlayerPrefs.GetInt ("MatchesPlayed");
		}
		set {
			PlayerPrefs.SetInt ("MatchesPlayed", value);
			PlayerPrefs.Save ();
		}
	}
	public static event System.Action<int> EAchievementPointsEarned;
	public static int AchievementPoints {
		get {
			return PlayerPrefs.GetInt ("AchievementPoints");	
		}
		// The event receives the value read back from PlayerPrefs after the save.
		set {
			PlayerPrefs.SetInt ("AchievementPoints", value);
			PlayerPrefs.Save ();
			if (EAchievementPointsEarned != null) {
				EAchievementPointsEarned (PlayerPrefs.GetInt ("AchievementPoints"));
			}
		}
	}

	/// <summary>
	/// -1 marks "not yet computed"; the first read sums pointValue over all achievements and caches
	/// it, and later changes to the list are not picked up.
	/// </summary>
	private static int _AchievementPointsTotal = -1;

	public static int AchievementPointsTotal{
		get{
			if (_AchievementPointsTotal == -1) {
				_AchievementPointsTotal = 0;
				for (int i = 0; i < ZALVITIAAchievementManager.Achievements.Count; i++) {
					_AchievementPointsTotal += ZALVITIAAchievementManager.Achievements[i].pointValue;
				}
			}
			return _AchievementPointsTotal;
		}
	}
	/// <summary>
	/// Stored under "AllFrags". Achievements fire only when the new total exactly equals a
	/// threshold, so going from 9 to 10 fires ZombieHunterPupil, but jumping from 9 to 11 skips it.
	/// </summary>
	public static int ZombiesKilled {
		get {
			return PlayerPrefs.GetInt ("AllFrags");
		}
		set {
			PlayerPrefs.SetInt ("AllFrags", value);
			PlayerPrefs.Save ();
			ZALVITIAAchievementManager.AchievementType type = ZALVITIAAchievementManager.AchievementType.None;
			switch (PlayerPrefs.GetInt ("AllFrags")) {
			case 1:
				type = ZALVITIAAchievementManager.AchievementType.FirstBlood;
				break;
			case 10:
				type = ZALVITIAAchievementManager.AchievementType.ZombieHunterPupil;
				break;
			case 50:
				type = ZALVITIAAchievementManager.AchievementType.ZombieHunterPadawan;
				break;
			case 200:
				type = ZALVITIAAchievementManager.AchievementType.ZombieHunterWarrior;
				break;
			case 500:
				type = ZALVITIAAchievementManager.AchievementType.ZombieHunterMaster;
				break;
			case 1000:
				type = ZALVITIAAchievementManager.AchievementType.ZombieHunterNinja;
				break;
			default:
				break;
			}
			// Runs for every assignment; counts that match no case pass AchievementType.None.
			ZALVITIAAchievementManager.Instance.TriggerAchievement (type);
		}
	}

	/// <summary>
	/// This and the counters below trigger an achievement only when the stored value equals a
	/// listed case, and do nothing for any other value.
	/// </summary>
	public static int SkinsUnlocked {
		get {
			return PlayerPrefs.GetInt ("SkinsUnlocked");
		}
		set {
			PlayerPrefs.SetInt ("SkinsUnlocked", value);
			PlayerPrefs.Save ();
			switch (PlayerPrefs.GetInt ("SkinsUnlocked")) {
			case 1:
				ZALVITIAAchievementManager.Instance.TriggerAchievement (ZALVITIAAchievementManager.AchievementType.DesignedToKill);
				break;
			case 5:
				ZALVITIAAchievementManager.Instance.TriggerAchievement (ZALVITIAAchievementManager.AchievementType.WardrobeMaster);
				break;
			case 25:
				ZALVITIAAchievementManager.Instance.TriggerAchievement (ZALVITIAAchievementManager.AchievementType.SkinCollector);	
				break;
			default:
				break;
			}
		}
	}

	public static int MaxTierUpgraded {
		get {
			return PlayerPrefs.GetInt ("MaxTierUpgraded");
		}
		set {
			PlayerPrefs.SetInt ("MaxTierUpgraded", value);
			PlayerPrefs.Save ();
			switch (PlayerPrefs.GetInt ("MaxTierUpgraded")) {
			case 1:
				ZALVITIAAchievementManager.Instance.TriggerAchievement (ZALVITIAAchievementManager.AchievementType.UpgradeManiac);
				break;
			case 2:
				ZALVITIAAchievementManager.Instance.TriggerAchievement (ZALVITIAAchievementManager.AchievementType.UniqueArsenal);
				break;
			case 5:
				ZALVITIAAchievementManager.Instance.TriggerAchievement (ZALVITIAAchievementManager.AchievementType.LegendaryGear);	
				break;
			default:
				break;
			}
		}
	}
	public static int Tier2Upgraded {
		get {
			return PlayerPrefs.GetInt ("Tier2Upgraded");
		}
		set {
			PlayerPrefs.SetInt ("Tier2Upgraded", value);
			PlayerPrefs.Save ();
			switch (PlayerPrefs.GetInt ("Tier2Upgraded")) {
			case 1:
				ZALVITIAAchievementManager.Instance.TriggerAchievement (ZALVITIAAchievementManager.AchievementType.UpgradeFreak);	
				break;
			default:
				break;
			}
		}
	}
	public static int WeaponsUnlocked {
		get {
			return PlayerPrefs.GetInt ("WeaponsUnlocked");
		}
		set {
			PlayerPrefs.SetInt ("WeaponsUnlocked", value);
			PlayerPrefs.Save ();
			switch (PlayerPrefs.GetInt ("WeaponsUnlocked")) {
			case 1:
				ZALVITIAAchievementManager.Instance.TriggerAchievement (ZALVITIAAchievementManager.AchievementType.Upgrader);
				break;
			case 5:
				ZALVITIAAchievementManager.Instance.TriggerAchievement (ZALVITIAAchievementManager.AchievementType.WeaponStash);
				break;
			default:
				break;
			}
		}
	}
	public static int PlayersKilled {
		get {
			return PlayerPrefs.GetInt ("PlayersKilled");
		}
		set {
			PlayerPrefs.SetInt ("PlayersKilled", value);
			PlayerPrefs.Save ();
			switch (PlayerPrefs.GetInt ("PlayersKilled")) {
			case 1:
				ZALVITIAAchievementManager.Instance.TriggerAchievement (ZALVITIAAchievementManager.AchievementType.PvPRookie);
				break;
			case 50:
				ZALVITIAAchievementManager.Instance.TriggerAchievement (ZALVITIAAchievementManager.AchievementType.PvPMaster);
				break;
			case 200:
				ZALVITIAAchievementManager.Instance.TriggerAchievement (ZALVITIAAchievementManager.AchievementType.PvPGod);
				break;
			default:
				break;
			}
		}
	}
	public static int AllGoldCollected {
		get {
			return PlayerPrefs.GetInt ("AllGoldCollected");
		}
		set {
			PlayerPrefs.SetInt ("AllGoldCollected", value);
			PlayerPrefs.Save ();
			switch (PlayerPrefs.GetInt ("AllGoldCollected")) {
			case 50:
				ZALVITIAAchievementManager.Instance.TriggerAchievement (ZALVITIAAchievementManager.AchievementType.CoinCollector);
				break;
			case 500:
				ZALVITIAAchievementManager.Instance.TriggerAchievement (ZALVITIAAchievementManager.AchievementType.ProLooter);
				break;
			case 1000:
				ZALVITIAAchievementManager.Instance.TriggerAchievement (ZALVITIAAchievementManager.AchievementType.MasterLooter);
				break;
			default:
				break;
			}
		}
	}
	/// <summary>
	/// Indexes every Texture2D under Resources/Skins by its asset name. If two textures share a
	/// name, the first is kept and the error is logged. Init calls this, and ORSkins calls it again
	/// if it has not run yet.
	/// </summary>
	private static void InitSkins(){
		Dictionary<string,Texture2D> skinDict = new Dictionary<string, Texture2D> ();
		Object[] items = Resources.LoadAll("Skins",typeof(Texture2D));
		for (int i = 0; i < items.Length; i++) {
			Texture2D tmp_tex = items [i] as Texture2D;
			if (!skinDict.ContainsKey (tmp_tex.name)) {
				skinDict.Add (tmp_tex.name, tmp_tex);
			} else {
				Debug.LogError ("Skin Dictionary already contains key named : " + tmp_tex.name);
			}
		}
		_orSkins = skinDict;
	}

	private static Dictionary<string,Texture2D> _orSkins = null;
	public static Dictionary<string,Texture2D> ORSkins {
		get {
			if (_orSkins == null) {
				InitSkins ();
			}
			return _orSkins;
		}
	}

	private static Dictionary<string,ORItemData> _orSkinData = null;
	public static Dictionary<string,ORItemData> ORSkinData{
		get {
			if (_orSkinData == null) {
				InitSkinData ();
			}
			return _orSkinData;
		}
	}

	/// <summary>
	/// Builds shop entries from the skin texture names, in the form Name_Price. For example,
	/// "BlueKnight_250" gives the name "Blue Knight", price 250 and ID "BlueKnight_250".
	/// </summary>
	private static void InitSkinData(){
		Dictionary<string,Texture2D> skinDict = new Dictionary<string, Texture2D> ();
		_orSkinData = new Dictionary<string, ORItemData> ();
		Object[] items = Resources.LoadAll("Skins",typeof(Texture2D));
		for (int i = 0; i < items.Length; i++) {
			Texture2D tmp_tex = items [i] as Texture2D;
			if (!skinDict.ContainsKey (tmp_tex.name)) {
				skinDict.Add (tmp_tex.name, tmp_tex);
			} else {
				Debug.LogError ("Skin Dictionary already contains key named : " + tmp_tex.name);
			}
			ORItemData tmp_data = new ORItemData ();
			tmp_data.ItemType = ItemCategory.SKIN;
			tmp_data.spriteRelativePath = "Skins/" + tmp_tex.name;
			tmp_data.optionalID = tmp_tex.name;
			string[] keyComponents = tmp_tex.name.Split (new string[] {"_"},System.StringSplitOptions.None);
			tmp_data.ItemName = AddSpacesToSentence(keyComponents [0]) ;
			// A name with no "_" or an empty price part sets neither Price nor IsLocked here.
			if (keyComponents.Length > 1 && !string.IsNullOrEmpty (keyComponents [1])) {
				int price;
				if (int.TryParse (keyComponents [1],out price)) {
					tmp_data.Price = price;
					// A skin is locked until the skin shop stores a non-zero int under its name before "_".
					tmp_data.IsLocked = PlayerPrefs.GetInt (keyComponents [0], 0) == 0 ? true : false;
				} else {
					Debug.LogError ("Can't parse skin price for skin named: " + tmp_tex.name);
				}
			}
			// Keyed by the full texture name; a repeated name keeps the first entry.
			if (!_orSkinData.ContainsKey (tmp_data.optionalID)) {
				_orSkinData.Add (tmp_data.optionalID, tmp_data);
			}
		}
	}

	/// <summary>
	/// Adds a space before each capital after the first character unless a space already precedes
	/// it: "BlueKnight" gives "Blue Knight", "ABC" gives "A B C".
	/// </summary>
	private static string AddSpacesToSentence(string text) {
			if (string.IsNullOrEmpty(text))
				return string.Empty;
	
		System.Text.StringBuilder newText = new System.Text.StringBuilder(text.Length * 2);
		newText.Append(text[0]);
		for (int i = 1; i < text.Length; i++)
		{
			if (char.IsUpper(text[i]) && text[i - 1] != ' ')
				newText.Append(' ');
			newText.Append(text[i]);
		}
		return newText.ToString();
	}


	private static  List<ORItemData> _orArmors = null;
	private static Dictionary<string,ORItemData> _orArmorDatas = null;
	private static ORItemData _currentArmor;
	/// <summary>
	/// Rebuilds both the armor list and the name lookup from the JSON each time it is called. Init
	/// calls it, and the getters below call it while their field is still null.
	/// </summary>
	private static void InitORArmors ()
	{
		List<ORItemData> tmpData = new ORUI.ORJsonParser<ORItemData> ("MenuInventoryItems/ORArmors").ParseJsonData (false);
		_orArmors = new List<ORItemData> ();
		_orArmorDatas = new Dictionary<string, ORItemData> ();
		for (int i = 0; i < tmpData.Count; i++) {
			_orArmors.Add (tmpData [i]);
			// If several items are marked equipped, the last one wins; if none is, CurrentArmor
			// keeps its earlier value.
			if (tmpData [i].IsEquipped) {
				CurrentArmor = tmpData [i];
			}
			// Dictionary.Add throws on a repeated ItemName, so armor names in the JSON must be
			// unique.
			_orArmorDatas.Add (tmpData [i].ItemName, tmpData [i]);
		}
	}

	public static List<ORItemData> ORArmors {
		get {
			if (_orArmors == null) {
				InitORArmors ();
			}
			return _orArmors;
		}
	}

	public static Dictionary<string,ORItemData> ORArmorDatas {
		get {
			if (_orArmorDatas == null) {
				InitORArmors ();
			}
			return _orArmorDatas;
		}
	}

	public static ORItemData CurrentArmor {
		get {
			return _currentArmor;
		}
		set {
			_currentArmor = value;
		}
	}

	public static event System.Action<float> OnArmorStatChanged;
	public static event System.Action<float> OnHealthStatChanged;
	public static event System.Action<float> OnDamageStatChanged;

	/// <summary>
	/// Has no instance state of its own; each property goes straight to PlayerPrefs, so the bonuses
	/// carry over between sessions.
	/// </summary>
	private static PlayerExtraStats playerStats;

	/// <summary>
	/// Adds to one bonus, raises only that stat's event and returns the new total; a type with no
	/// case returns -1 with nothing changed.
	/// </summary>
	public static float AddToPlayerStat(PlayerExtraStats.StatType statType, float amount){
		switch (statType) {
		case PlayerExtraStats.StatType.Armor:
			playerStats.ArmorBonus += amount;
			if (OnArmorStatChanged != null) {
				OnArmorStatChanged (playerStats.ArmorBonus);
			}
			return playerStats.ArmorBonus; 
		case PlayerExtraStats.StatType.Damage:
			playerStats.DamageBonus += amount;
			if (OnDamageStatChanged != null) {
				OnDamageStatChanged (playerStats.DamageBonus);
			}
			return playerStats.DamageBonus; 
		case PlayerExtraStats.StatType.Health:
			playerStats.HealthBonus += amount;
			if (OnHealthStatChanged != null) {
				OnHealthStatChanged (playerStats.HealthBonus);
			}
			return playerStats.HealthBonus; 
		default:
			return -1;
		}
	}

	/// <summary>
	/// Adds all three bonuses, but raises an event only for a bonus above zero in data, so a
	/// negative bonus changes the stat silently.
	/// </summary>
	public static void AddToPlayerStat(ZALVITIAInventoryItemData data){
		playerStats.ArmorBonus += data.ArmorBonus;
		playerStats.DamageBonus += data.DamageBonus;
		playerStats.HealthBonus += data.HealthBonus;

		if (OnHealthStatChanged != null && data.HealthBonus > 0) {
			OnHealthStatChanged (playerStats.HealthBonus);
		}
		if (OnDamageStatChanged != null && data.DamageBonus > 0) {
			OnDamageStatChanged (playerStats.DamageBonus);
		}
		if (OnArmorStatChanged != null && data.ArmorBonus > 0) {
			OnArmorStatChanged (playerStats.ArmorBonus);
		}
	}

	/// <summary>
	/// Same event rule as the item overload of AddToPlayerStat: only bonuses above zero in data
	/// raise their event.
	/// </summary>
	public static void RemoveFromPlayerStat(ZALVITIAInventoryItemData data){
		playerStats.ArmorBonus -= data.ArmorBonus;
		playerStats.DamageBonus -= data.DamageBonus;
		playerStats.HealthBonus -= data.HealthBonus;

		if (OnHealthStatChanged != null && data.HealthBonus > 0) {
			OnHealthStatChanged (playerStats.HealthBonus);
		}
		if (OnDamageStatChanged != null && data.DamageBonus > 0) {
			OnDamageStatChanged (playerStats.DamageBonus);
		}
		if (OnArmorStatChanged != null && data.ArmorBonus > 0) {
			OnArmorStatChanged (playerStats.ArmorBonus);
		}
	}

	public static float RemoveFromPlayerStat(PlayerExtraStats.StatType statType, float amount){
		switch (statType) {
		case PlayerExtraStats.StatType.Armor:
			playerStats.ArmorBonus -= amount;
			if (OnArmorStatChanged != null) {
				OnArmorStatChanged (playerStats.ArmorBonus);
			}
			return playerStats.ArmorBonus; 
		case PlayerExtraStats.StatType.Damage:
			playerStats.DamageBonus -= amount;
			if (OnDamageStatChanged != null) {
				OnDamageStatChanged (playerStats.DamageBonus);
			}
			return playerStats.DamageBonus; 
		case PlayerExtraStats.StatType.Health:
			playerStats.HealthBonus -= amount;
			if (OnHealthStatChanged != null) {
				OnHealthStatChanged (playerStats.HealthBonus);
			}
			return playerStats.HealthBonus; 
		default:
			return -1;
		}
	}

	/// <summary>
	/// Overwrites rather than adds, and always raises all three events.
	/// </summary>
	public static void SetPlayerStat(ZALVITIAInventoryItemData data){
		playerStats.ArmorBonus = data.ArmorBonus;
		playerStats.DamageBonus = data.DamageBonus;
		playerStats.HealthBonus = data.HealthBonus;

		if (OnHealthStatChanged != null) {
			OnHealthStatChanged (playerStats.HealthBonus);
		}
		if (OnDamageStatChanged != null) {
			OnDamageStatChanged (playerStats.DamageBonus);
		}
		if (OnArmorStatChanged != null) {
			OnArmorStatChanged (playerStats.ArmorBonus);
		}
	}

	public static float SetPlayerStat(PlayerExtraStats.StatType statType, float amount){
		switch (statType) {
		case PlayerExtraStats.StatType.Armor:
			playerStats.ArmorBonus = amount;
			if (OnArmorStatChanged != null) {
				OnArmorStatChanged (playerStats.ArmorBonus);
			}
			return playerStats.ArmorBonus; 
		case PlayerExtraStats.StatType.Damage:
			playerStats.DamageBonus = amount;
			if (OnDamageStatChanged != null) {
				OnDamageStatChanged (playerStats.DamageBonus);
			}
			return playerStats.DamageBonus; 
		case PlayerExtraStats.StatType.Health:
			playerStats.HealthBonus = amount;
			if (OnHealthStatChanged != null) {
				OnHealthStatChanged (playerStats.HealthBonus);
			}
			return playerStats.HealthBonus; 
		default:
			return -1;
		}
	}

	/// <summary>
	/// Zeroes all three persisted bonuses and notifies every listener.
	/// </summary>
	public static void ResetPlayerStats(){
		playerStats.ArmorBonus = 0;
		playerStats.HealthBonus = 0;
		playerStats.DamageBonus = 0;

		if (OnHealthStatChanged != null) {
			OnHealthStatChanged (playerStats.HealthBonus);
		}
		if (OnDamageStatChanged != null) {
			OnDamageStatChanged (playerStats.DamageBonus);
		}
		if (OnArmorStatChanged != null) {
			OnArmorStatChanged (playerStats.ArmorBonus);
		}
	}
	public static float GetPlayerStat(PlayerExtraStats.StatType statType){
		switch (statType) {
		case PlayerExtraStats.StatType.Armor:
			return playerStats.ArmorBonus;
		case PlayerExtraStats.StatType.Damage:
			return playerStats.DamageBonus;
		case PlayerExtraStats.StatType.Health:
			return playerStats.HealthBonus;
		default:
			return -1;
		}
	}

	/// <summary>
	/// Built once on first access from the JSON, keyed by ItemName; a repeated name makes
	/// Dictionary.Add throw.
	/// </summary>
	private static Dictionary<string,ZALVITIAInventoryItemData> _orWeapons = null;
	public static Dictionary<string,ZALVITIAInventoryItemData> ORWeapons{
		get {
			if (_orWeapons == null) {
				List<ZALVITIAInventoryItemData> tmpData = new ORUI.ORJsonParser<ZALVITIAInventoryItemData> ("MenuInventoryItems/ORWeapons").ParseJsonData (false);
				_orWeapons = new Dictionary<string, ZALVITIAInventoryItemData> ();
				for (int i = 0; i < tmpData.Count; i++) {
					_orWeapons.Add (tmpData [i].ItemName, tmpData [i]);
				}
			}
			return _orWeapons;
		}
	}

	/// <summary>
	/// Refuses without changing anything when the balance is short: 30 gold and an amount of 50
	/// gives false. Otherwise it deducts and saves, adds to GoldSpent, then raises GoldChanged.
	/// </summary>
	public static bool PayGold(int amount){
		if ( gold < amount) {
			return false;
		}
		gold -= amount;
		PlayerPrefs.SetInt ("gold", gold);
		PlayerPrefs.Save ();
		GoldSpent += amount;
		if (GoldChanged != null) {
			GoldChanged (gold);
		}
		return true;
	}

	/// <summary>
	/// isEquipped becomes true only for a known weapon that is unlocked and has ParentSlotIndex of
	/// at least 0; weaponIndex is then always 0. A locked or unslotted weapon leaves the helper as
	/// constructed.
	/// </summary>
	public static WeaponUnlockHelper IsWeaponUnlocked(string weaponName){
		WeaponUnlockHelper helper = new WeaponUnlockHelper ();
		Debug.Log ("IsWeaponUnlocked weaponname: " + weaponName);
		ZALVITIAInventoryItemData tmpData = null;

		if (ORWeapons.TryGetValue (weaponName, out tmpData)) {
			if (!tmpData.IsLocked && tmpData.ParentSlotIndex > -1) {
				helper.isEquipped = true;
				helper.rawWeaponName = tmpData.rawname;
				helper.weaponIndex = 0;
			}
		} else {
			helper.isEquipped = false;
		}
		return helper;
	}


}
