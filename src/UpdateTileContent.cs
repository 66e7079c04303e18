/*
 * Builds a scrollable list of buttons from every texture under Resources/Blocks and lets the
 * player preview, select or buy a tile texture. A name like "Brick_300" becomes a locked "Brick"
 * button that costs 300 gold, while a name without an underscore is stored as unlocked in
 * PlayerPrefs. Clicking an unlocked button applies the texture to the object tagged "soldier" and
 * stores it in DataHolder.selectedTileTextureName. A locked click previews the texture and arms
 * the price tag, whose click leads through a confirmation dialog to Commit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpdateTileContent : MonoBehaviour {

	public GameObject[] modelsToUpdate;
	public tk2dCamera tk2dcam;
	/// <summary>
	/// ParseSoldierTextures fills this list and buttons in one loop, so their indices match.
	/// </summary>
	private List<Object> tileSkins = new List<Object>();

	private List<GameObject> buttons = new List<GameObject>();
	/// <summary>
	/// Maps each button's UI item to its texture, which keeps the full name including any price
	/// suffix.
	/// </summary>
	private Dictionary<tk2dUIItem, Texture2D> skinButtons = new Dictionary<tk2dUIItem, Texture2D>();
	/// <summary>
	/// Holds a price for each base name, only for textures whose names include "_price".
	/// </summary>
	private Dictionary<string, int> skinPrices = new Dictionary<string, int>();

	/// <summary>
	/// Drops by ySpacing before each placement, so with 0.1 and 1.0 the buttons sit at -0.9, -1.9
	/// and so on.
	/// </summary>
	public float yStartPos = 0.1f;
	public float ySpacing = 1.0f;

	public tk2dUIItem shopButton;
	public tk2dTextMesh nomoneywarning;
	private int pricetopay;
	public GameObject commitWindow;
	public tk2dButton doneButton;
	/// <summary>
	/// Holds the base name awaiting purchase; Commit stores it as unlocked and as the selection.
	/// </summary>
	private string skinToUnlock;
	private tk2dUIItem buttonToPress;

	public GameObject priceTag;
	private tk2dUIItem priceTagBtn;

	/// <summary>
	/// Runs after the first OnEnable, so the buttons exist; with no stored choice it records
	/// "grass" and marks the first button.
	/// </summary>
	void Start () {

		if(DataHolder.selectedTileTextureName!=string.Empty){

			if (tileSkins.Count > 0) {
				DataHolder.selectedTileTextureName = DataHolder.selectedTileTextureName;
			}
			CheckSelection();
			
		} else {
			DataHolder.selectedTileTextureName = "grass";
			buttons[0].transform.Find("selected").GetComponent<tk2dSprite>().SetSprite("pipa");
		}


		// OnEnable has subscribed the buttons already; each keeps one handler.
		for(int i = 0; i < buttons.Count; i++) {
			buttons[i].GetComponent<tk2dUIItem>().OnClickUIItem -= ChangeSoldierTexture;
			buttons[i].GetComponent<tk2dUIItem>().OnClickUIItem += ChangeSoldierTexture;
		}
	}

	void OnEnable() {

		// DataHolder is initialized before anything reads the selected tile name.
		if (!DataHolder.initialized) {
			DataHolder.Init();
		}
		
		if (priceTagBtn == null) {
			priceTagBtn = priceTag.GetComponent<tk2dUIItem>();
		}
		
		// OnDisable removes this handler, so each enable cycle adds it once.
		priceTagBtn.OnClick += OnBuyButtonClicked;
		
		// The list is built only on the first enable, while all four collections are still empty.
		if (tileSkins.Count == 0 && buttons.Count == 0 && skinButtons.Count == 0 && skinPrices.Count == 0) {
			ParseSoldierTextures();
			if(DataHolder.selectedTileTextureName!=string.Empty){
				Debug.Log("Inside else if "+DataHolder.selectedTileTextureName);
				CheckSelection();
			}
		}
		
		// OnDisable removed these handlers, so they are added again here.
		for(int i = 0; i < buttons.Count; i++) {
			buttons[i].GetComponent<tk2dUIItem>().OnClickUIItem += ChangeSoldierTexture;
		}

		if(DataHolder.selectedTileTextureName!=string.Empty){

			if (tileSkins.Count > 0) {
				DataHolder.selectedTileTextureName = DataHolder.selectedTileTextureName;
			}
			CheckSelection();
		
		} else {
			DataHolder.selectedTileTextureName = "grass";
			buttons[0].transform.Find("selected").GetComponent<tk2dSprite>().SetSprite("pipa");
		}


	}
	
	private void OnBuyButtonClicked() {
		ShowCommitWindow();
	}


	void OnDisable() {

		foreach(GameObject model in modelsToUpdate ) {
			// Reloads the stored texture from Blocks onto each model's shared material, which
			// replaces any locked preview on those models when the menu closes.
			model.transform.GetComponentInChildren<Renderer>().sharedMaterial.mainTexture =
				Resources.Load("Blocks/" + DataHolder.selectedTileTextureName) as Texture2D;
		}

		if (priceTagBtn != null) {
			priceTagBtn.OnClick -= OnBuyButtonClicked;
		}

		for(int i = 0; i < buttons.Count; i++) {
			buttons[i].GetComponent<tk2dUIItem>().OnClickUIItem -= ChangeSoldierTexture;
		}

	}

	/// <summary>
	/// Uses the same naming rule as the soldier list. "Brick_300" yields the label "Brick" and the
	/// price 300. A non-numeric second part makes int.Parse throw, and a duplicate priced base name
	/// makes Add throw.
	/// </summary>
	public void ParseSoldierTextures() {
		tileSkins.AddRange(Resources.LoadAll("Blocks", typeof(Texture2D)));

		foreach(Texture2D skin in tileSkins) {
			Debug.Log(skin.name);
		}
		
		for(int i = 0; i < tileSkins.Count; i++) {
			string skinName = string.Empty;
			int skinPrice = 0;
			GameObject newButton = Instantiate(Resources.Load("SkinButtonPrefab")) as GameObject;
			newButton.transform.parent = transform;
			
			if(tileSkins[i].name.Contains("_")) {
				string[] splitPrice = tileSkins[i].name.Split(new string[] {"_"}, System.StringSplitOptions.None);
				skinName = splitPrice[0];
				skinPrice = int.Parse(splitPrice[1]);
				
				skinPrices.Add(skinName, skinPrice);
			} else if(!tileSkins[i].name.Contains("_")) {
				skinName = tileSkins[i].name;
				// An unpriced texture is free, so it is marked unlocked before the lock check.
				PlayerPrefs.SetInt(skinName,1);
				PlayerPrefs.Save();
				
			}
			
			// A key that was never set reads as 0, so a priced texture stays locked until 1 is
			// stored under its base name.
			if(PlayerPrefs.GetInt(skinName)!=1) {
				newButton.transform.Find("selected").GetComponent<tk2dSprite>().SetSprite("lock");
			} else if(PlayerPrefs.GetInt(skinName)==1) {
				newButton.transform.Find("selected").GetComponent<tk2dSprite>().SetSprite("empty");
			}
			
			// ChangeSoldierTexture reads this label back as the key for PlayerPrefs and
			// skinPrices.
			newButton.GetComponentInChildren<tk2dTextMesh>().text = skinName;
			newButton.GetComponentInChildren<tk2dTextMesh>().Commit();
			
			
			
			skinButtons.Add(newButton.GetComponent<tk2dUIItem>(), (Texture2D)tileSkins[i]);
			yStartPos -= ySpacing;
			newButton.transform.localPosition = new Vector3(0, yStartPos, 0);
			buttons.Add(newButton);
		}
		
		//set contentlength for scrollable
		transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength = transform.parent.GetComponent<tk2dUIScrollableArea>().MeasureContentLength() + 0.25f;
		
	}
	
	/// <summary>
	/// Clears every selection mark, then either applies and stores an unlocked texture or previews
	/// a locked one and remembers its price, base name and button. Unlike the soldier list, this
	/// version leaves the upload button alone.
	/// </summary>
	void ChangeSoldierTexture(tk2dUIItem button) {
		
		string skinName =  button.GetComponentInChildren<tk2dTextMesh>().text;
		
		foreach (GameObject listButton in buttons)
		{
			if (listButton.transform.Find("selected").GetComponent<tk2dSprite>().CurrentSprite.name=="pipa")
			{
				listButton.transform.Find("selected").GetComponent<tk2dSprite>().SetSprite("empty");	
			}
		}
		
		// The unlock flag is keyed by the base label, not by the suffixed texture name.
		if(PlayerPrefs.GetInt(skinName)==1){
			button.transform.Find("selected").GetComponent<tk2dSprite>().SetSprite("pipa");
			GameObject.FindGameObjectWithTag("soldier").GetComponentInChildren<Renderer>().sharedMaterial.mainTexture = skinButtons[button];
			DataHolder.selectedTileTextureName = skinButtons[button].name;
			
			Debug.Log("SoldierTexture: "+DataHolder.selectedTileTextureName);
			priceTag.SetActive(false);
		} else {
			Debug.Log("Pricetopay: "+skinPrices[skinName]);
			// Only priced names can reach this branch, because unpriced ones were marked unlocked
			// while the list was built.
			pricetopay = skinPrices[skinName];
			ShowTexture(button);
			skinToUnlock = skinName;
			buttonToPress = button;
			priceTag.SetActive(true);
			priceTag.GetComponentInChildren<tk2dTextMesh>().text = pricetopay+" GOLD";
			priceTag.GetComponentInChildren<tk2dTextMesh>().Commit();
			
		}
	}
	
	void ShowTexture(tk2dUIItem button) {
		GameObject.FindGameObjectWithTag("soldier").GetComponentInChildren<Renderer>().sharedMaterial.mainTexture = skinButtons[button];
	}
	
	IEnumerator ShowNoMoneyMessage(int price) {
		nomoneywarning.text = "You need "+price+" to unlock\n this item";
		nomoneywarning.Commit();
		yield return new WaitForSeconds(2);
		nomoneywarning.text = string.Empty;
		nomoneywarning.Commit();
		
	}
	
	
	public void ShowCommitWindow () {
		
		// Gold equal to the price is enough to buy. Otherwise the dialog's Shop callback clicks
		// shopButton.
		if(DataHolder.Gold >= pricetopay){
			new WarningWindow("Are you sure you want to unlock this skin for "+pricetopay+" Gold?",delegate() { Commit(); },"Buy");
		} else {
			new WarningWindow("You don't have enough Gold to buy this skin, play more to earn more or visit the store to buy some!",delegate() { shopButton.SimulateClick(); },"Shop");
		}

	}
	
	/// <summary>
	/// Restores the commit window and done button, clears the pending purchase, then re-marks and
	/// reapplies the stored selection.
	/// </summary>
	public void HideCommitWindow() {
		
		doneButton.enabled = true;
		commitWindow.SetActive(false);
		commitWindow.transform.Find("CommitPrice").GetComponent<tk2dTextMesh>().text = "Are you sure you want to\nunlock this item for\t";
		commitWindow.transform.Find("CommitPrice").GetComponent<tk2dTextMesh>().Commit();
		pricetopay = 0;
		skinToUnlock = string.Empty;
		CheckSelection();

	}
	
	/// <summary>
	/// Charges the gold, then stores the base name as unlocked and selected. The replayed click
	/// then takes the unlocked branch of ChangeSoldierTexture, which overwrites the selection with
	/// the full texture name, such as "Brick_300".
	/// </summary>
	public void Commit() {
		
		DataHolder.PayGold(pricetopay);
		DataHolder.selectedTileTextureName = skinToUnlock;
		PlayerPrefs.SetInt(skinToUnlock, 1);
		PlayerPrefs.Save();
		buttonToPress.SimulateClick();
		// The button is cleared so a later purchase cannot replay it.
		buttonToPress = null;
		priceTag.SetActive(false);

	}
	
	private void CheckSelection() {
		
		string refinedName = string.Empty;

		// Strips the price suffix, so "Brick_300" matches the label "Brick".
		if(DataHolder.selectedTileTextureName.Contains("_")){
			string[] splitName = DataHolder.selectedTileTextureName.Split(new string[] {"_"}, System.StringSplitOptions.None);
			refinedName = splitName[0];
			
		} else {
			refinedName = DataHolder.selectedTileTextureName;
		}
		
		foreach (GameObject listButton in buttons)
		{
			if (refinedName == listButton.transform.Find("Text").GetComponentInChildren<tk2dTextMesh>().text)
			{
				listButton.transform.Find("selected").GetComponent<tk2dSprite>().SetSprite("pipa");	
			}
		}
		
		// The texture is loaded from Blocks by the full stored name, because the resource path
		// keeps the suffix.
		foreach(GameObject model in modelsToUpdate ) {
			model.transform.GetComponentInChildren<Renderer>().sharedMaterial.mainTexture =
					Resources.Load("Blocks/" + DataHolder.selectedTileTextureName) as Texture2D;
		}
		
		priceTag.SetActive(false);
	}
}
