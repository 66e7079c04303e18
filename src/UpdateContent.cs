/*
 * Builds a scrollable list of buttons from every texture under Resources/Skins, then lets the
 * player preview, select or buy a soldier skin. A texture name like "Ninja_500" becomes a locked
 * button labelled "Ninja" that costs 500 gold, while a name without an underscore is stored as
 * unlocked in PlayerPrefs. Clicking an unlocked button applies the skin and records its full
 * texture name in DataHolder.selectedTextureName. Clicking a locked one previews the skin and
 * shows a price tag, whose click opens a purchase dialog that leads to Commit. CheckSelection and
 * OnDisable reload the stored skin onto modelsToUpdate.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UpdateContent : MonoBehaviour {

	public GameObject[] modelsToUpdate;
	public tk2dCamera tk2dcam;
	/// <summary>
	/// ParseSoldierTextures fills this list and buttons in the same loop, so index i here matches
	/// buttons[i].
	/// </summary>
	private List<Object> soldierSkins = new List<Object>();

	private List<GameObject> buttons = new List<GameObject>();
	/// <summary>
	/// Maps each button's UI item to its texture, so click handlers can recover the full texture
	/// name including any price suffix.
	/// </summary>
	private Dictionary<tk2dUIItem, Texture2D> skinButtons = new Dictionary<tk2dUIItem, Texture2D>();
	/// <summary>
	/// Holds a price for each base name, only for textures whose names carry a "_price" suffix;
	/// ChangeSoldierTexture reads it only for locked skins.
	/// </summary>
	private Dictionary<string, int> skinPrices = new Dictionary<string, int>();

	/// <summary>
	/// Running y cursor that drops by ySpacing before each button is placed, so with 0.1 and 1.0
	/// the first button sits at -0.9 and the second at -1.9.
	/// </summary>
	public float yStartPos = 0.1f;
	public float ySpacing = 1.0f;

	public tk2dUIItem shopButton;
	public GameObject uploadButton;
	public tk2dTextMesh nomoneywarning;
	/// <summary>
	/// Holds the price of the locked skin clicked last; ChangeSoldierTexture sets it and
	/// ShowCommitWindow and Commit read it.
	/// </summary>
	private int pricetopay;
	public GameObject commitWindow;
	public tk2dButton doneButton;
	private string characterToUnlock;
	/// <summary>
	/// Holds the locked button clicked last; Commit clicks it again after paying and then clears
	/// it.
	/// </summary>
	private tk2dUIItem buttonToPress;

	public GameObject priceTag;
	private tk2dUIItem priceTagBtn;

	/// <summary>
	/// Unity calls Start after the first OnEnable, so the button list already exists; with no
	/// stored choice the default "3DMan" is recorded and the first button is marked.
	/// </summary>
	void Start () {

		if(DataHolder.selectedTextureName!=string.Empty){

			if (soldierSkins.Count > 0) {
				DataHolder.selectedTextureName = DataHolder.selectedTextureName;
			}
			CheckSelection();
			
		} else {
			DataHolder.selectedTextureName = "3DMan";
			buttons[0].transform.Find("selected").GetComponent<tk2dSprite>().SetSprite("pipa");
		}

		// OnEnable has subscribed the buttons already; each keeps one handler.
		for(int i = 0; i < buttons.Count; i++) {
			buttons[i].GetComponent<tk2dUIItem>().OnClickUIItem -= ChangeSoldierTexture;
			buttons[i].GetComponent<tk2dUIItem>().OnClickUIItem += ChangeSoldierTexture;
		}
	}


	void OnEnable() {
		
		// DataHolder must be initialized first because every later step reads the selected skin
		// name from it.
		if (!DataHolder.initialized) {
			DataHolder.Init();
		}
		
		if (priceTagBtn == null) {
			priceTagBtn = priceTag.GetComponent<tk2dUIItem>();
		}
		
		// OnDisable removes this handler, so each enable cycle keeps exactly one subscription.
		priceTagBtn.OnClick += OnBuyButtonClicked;
		
		// The list is built only while all four collections are still empty, which is the first
		// enable; later enables reuse the existing buttons.
		if (soldierSkins.Count == 0 && buttons.Count == 0 && skinButtons.Count == 0 && skinPrices.Count == 0) {
			ParseSoldierTextures();
			if(DataHolder.selectedTextureName!=string.Empty){
				Debug.Log("Inside else if "+DataHolder.selectedTextureName);
				CheckSelection();
			}
		}
		
		// OnDisable removed these handlers, so they are added again on each enable.
		for(int i = 0; i < buttons.Count; i++) {
			buttons[i].GetComponent<tk2dUIItem>().OnClickUIItem += ChangeSoldierTexture;
		}


		if(DataHolder.selectedTextureName!=string.Empty){

			if (soldierSkins.Count > 0) {
				DataHolder.selectedTextureName = DataHolder.selectedTextureName;
			}
			CheckSelection();
		
		} else {
			DataHolder.selectedTextureName = "3DMan";
			// This path needs at least one button in the list, because it marks the first one as
			// selected.
			buttons[0].transform.Find("selected").GetComponent<tk2dSprite>().SetSprite("pipa");
		}


	}


	private void OnBuyButtonClicked() {
		ShowCommitWindow();
	}

	void OnDisable() {

		// Reloads the stored skin onto each model's shared material, which replaces any locked
		// preview on those models when the menu closes.
		foreach(GameObject model in modelsToUpdate ) {
			model.transform.GetComponentInChildren<Renderer>().sharedMaterial.mainTexture =
			Resources.Load("Skins/" + DataHolder.selectedTextureName) as Texture2D;
		}

		if (priceTagBtn != null) {
			priceTagBtn.OnClick -= OnBuyButtonClicked;
		}

		for(int i = 0; i < buttons.Count; i++) {
			buttons[i].GetComponent<tk2dUIItem>().OnClickUIItem -= ChangeSoldierTexture;
		}

	}

	/// <summary>
	/// Expects texture names of the form base or base_price. For example, "Ninja_500" gives the
	/// label "Ninja" and the price 500. int.Parse throws if the second part is not an integer, and
	/// Add throws if two priced textures share a base name.
	/// </summary>
	public void ParseSoldierTextures() {
		soldierSkins.AddRange(Resources.LoadAll("Skins", typeof(Texture2D)));
	
		foreach(Texture2D skin in soldierSkins) {
			Debug.Log(skin.name);
		}

		for(int i = 0; i < soldierSkins.Count; i++) {
			string skinName = string.Empty;
			int skinPrice = 0;
			GameObject newButton = Instantiate(Resources.Load("SkinButtonPrefab")) as GameObject;
			newButton.transform.parent = transform;

			if(soldierSkins[i].name.Contains("_")) {
				string[] splitPrice = soldierSkins[i].name.Split(new string[] {"_"}, System.StringSplitOptions.None);
				skinName = splitPrice[0];
				skinPrice = int.Parse(splitPrice[1]);

				skinPrices.Add(skinName, skinPrice);
			} else if(!soldierSkins[i].name.Contains("_")) {
				skinName = soldierSkins[i].name;
				// A texture without a price is free, so its base name is marked unlocked before
				// the lock check below.
				PlayerPrefs.SetInt(skinName,1);
				PlayerPrefs.Save();

			}

			// PlayerPrefs.GetInt returns 0 for a key that was never set, so a priced skin shows
			// the lock until 1 is stored under its base name.
			if(PlayerPrefs.GetInt(skinName)!=1) {
				newButton.transform.Find("selected").GetComponent<tk2dSprite>().SetSprite("lock");
			} else if(PlayerPrefs.GetInt(skinName)==1) {
				newButton.transform.Find("selected").GetComponent<tk2dSprite>().SetSprite("empty");
			}

			// The label also acts as the key, because ChangeSoldierTexture reads this text back to
			// look up PlayerPrefs and skinPrices.
			newButton.GetComponentInChildren<tk2dTextMesh>().text = skinName;
			newButton.GetComponentInChildren<tk2dTextMesh>().Commit();



			skinButtons.Add(newButton.GetComponent<tk2dUIItem>(), (Texture2D)soldierSkins[i]);
			yStartPos -= ySpacing;
			newButton.transform.localPosition = new Vector3(0, yStartPos, 0);
			buttons.Add(newButton);
		}

		//set contentlength for scrollable
		transform.parent.GetComponent<tk2dUIScrollableArea>().ContentLength = transform.parent.GetComponent<tk2dUIScrollableArea>().MeasureContentLength() + 0.25f;
		
	}

	/// <summary>
	/// Handles every list click. It first clears the selection mark from any button that shows it.
	/// It then either applies an unlocked skin to the object tagged "soldier" and stores it, or
	/// previews a locked skin and remembers its price, name and button for a later purchase.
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

		// Unlock state is keyed by the base label, such as "Ninja", not by the texture name
		// "Ninja_500".
		if(PlayerPrefs.GetInt(skinName)==1){
			button.transform.Find("selected").GetComponent<tk2dSprite>().SetSprite("pipa");
			GameObject.FindGameObjectWithTag("soldier").GetComponentInChildren<Renderer>().sharedMaterial.mainTexture = skinButtons[button];
			// The stored name is the full texture name, because CheckSelection and OnDisable load
			// it by that path.
			DataHolder.selectedTextureName = skinButtons[button].name;

			Debug.Log("SoldierTexture: "+DataHolder.selectedTextureName);
			priceTag.SetActive(false);
			uploadButton.SetActive(true);
		} else {
			Debug.Log("Pricetopay: "+skinPrices[skinName]);
			pricetopay = skinPrices[skinName];
			ShowTexture(button);
			characterToUnlock = skinName;
			buttonToPress = button;
			priceTag.SetActive(true);
			uploadButton.SetActive(false);
			// A price of 500, for example, shows as "500 GOLD".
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
		// The text stays visible for two seconds before it is cleared; this only works when the
		// method runs as a coroutine.
		yield return new WaitForSeconds(2);
		nomoneywarning.text = string.Empty;
		nomoneywarning.Commit();

	}


	public void ShowCommitWindow () {

		// A price equal to the gold balance counts as affordable. With 600 gold and a price of
		// 500, the Buy callback runs Commit; with 400 gold, the Shop callback clicks shopButton
		// instead.
		if(DataHolder.Gold >= pricetopay){
			new WarningWindow("Are you sure you want to unlock this skin for "+pricetopay+" Gold?",delegate() { Commit(); },"Buy");
		} else {
			new WarningWindow("You don't have enough Gold to buy this skin, play more to earn more or visit the store to buy some!",delegate() { shopButton.SimulateClick(); },"Shop");
		}

	}

	/// <summary>
	/// Re-enables the done button, hides and resets the commit window text, clears the pending
	/// price and name, then re-marks and reapplies the stored selection.
	/// </summary>
	public void HideCommitWindow() {
		
		doneButton.enabled = true;
		commitWindow.SetActive(false);
		commitWindow.transform.Find("CommitPrice").GetComponent<tk2dTextMesh>().text = "Are you sure you want to\nunlock this item for\t";
		commitWindow.transform.Find("CommitPrice").GetComponent<tk2dTextMesh>().Commit();
		pricetopay = 0;
		characterToUnlock = string.Empty;
		CheckSelection();
			
	}

	public void Commit() {
		
		// The gold is charged before the unlock, and ORSkinData is keyed by the full texture name,
		// such as "Ninja_500".
		DataHolder.PayGold(pricetopay);
		// The skin data saves the unlock where the inventory reads it; the click below selects the
		// skin.
		DataHolder.ORSkinData[skinButtons[buttonToPress].name].Unlock();
		buttonToPress.SimulateClick();
		// The button is cleared after the replayed click so a later purchase cannot replay it.
		buttonToPress = null;
		priceTag.SetActive(false);
		
	}

	private void CheckSelection() {

		string refinedName = string.Empty;

		// Strips any price suffix, so "Ninja_500" becomes "Ninja" and can match the button labels.
		if(DataHolder.selectedTextureName.Contains("_")){
			string[] splitName = DataHolder.selectedTextureName.Split(new string[] {"_"}, System.StringSplitOptions.None);
			refinedName = splitName[0];
			
		} else {
			refinedName = DataHolder.selectedTextureName;
		}

		foreach (GameObject listButton in buttons)
		{
			if (refinedName == listButton.transform.Find("Text").GetComponentInChildren<tk2dTextMesh>().text)
			{
				listButton.transform.Find("selected").GetComponent<tk2dSprite>().SetSprite("pipa");	
			}
		}

		// The texture is loaded by the full stored name, because the Resources path includes the
		// suffix.
		foreach(GameObject model in modelsToUpdate ) {
			model.transform.GetComponentInChildren<Renderer>().sharedMaterial.mainTexture =
				Resources.Load("Skins/" + DataHolder.selectedTextureName) as Texture2D;
		}

		// A stored selection is owned, so the price tag hides and the upload button shows.
		priceTag.SetActive(false);
		uploadButton.SetActive(true);
	}
}
