/*
 * Shows the player's bonus for one stat (armor, damage or health) as a "+" value on a tk2d text
 * mesh, a UI Text, or both. Start reads the current value from DataHolder. While the object is
 * enabled, it listens to the matching DataHolder change event, so OnStatChanged can store each new
 * value and redraw it through UpdateText. OnEnable and OnDisable pick the event by statType, so
 * statType must not change while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZALVITIAInventoryStatView : MonoBehaviour
{	
	private Text _amountHolderLabel;
	/// <summary>
	/// Finds the second active Text among this object and its children, and returns null when there
	/// are fewer than two; the search repeats on every access until one is found.
	/// </summary>
	private Text amountHolderLabel{
		get{ 
			if(_amountHolderLabel == null)
			{
				Text[] labels = transform.GetComponentsInChildren<Text>(false);
				_amountHolderLabel = labels.Length > 1 ? labels[1] : null;				
			}
			return _amountHolderLabel;
		}
	}
	public PlayerExtraStats.StatType statType;
	public float currentBonus;
	public tk2dTextMesh amountHolderText;

	void OnDisable()
	{
		switch(statType){
			case PlayerExtraStats.StatType.Armor:
				DataHolder.OnArmorStatChanged -= OnStatChanged;
			break;
			case PlayerExtraStats.StatType.Damage:
				DataHolder.OnDamageStatChanged -= OnStatChanged;
			break;
			case PlayerExtraStats.StatType.Health:
				DataHolder.OnHealthStatChanged -= OnStatChanged;
			break;
		}
	}

	void OnEnable()
	{
		switch(statType){
			case PlayerExtraStats.StatType.Armor:
				DataHolder.OnArmorStatChanged += OnStatChanged;
				break;
			case PlayerExtraStats.StatType.Damage:
				DataHolder.OnDamageStatChanged += OnStatChanged;
				break;
			case PlayerExtraStats.StatType.Health:
				DataHolder.OnHealthStatChanged += OnStatChanged;
				break;
		}
	}

	/// <summary>
	/// Any statType outside these three cases leaves currentBonus at its inspector value.
	/// </summary>
	void Start () 
		{
			switch(statType){
				case PlayerExtraStats.StatType.Armor:
					currentBonus = DataHolder.GetPlayerStat(PlayerExtraStats.StatType.Armor);
					break;
				case PlayerExtraStats.StatType.Damage:
					currentBonus = DataHolder.GetPlayerStat(PlayerExtraStats.StatType.Damage);
					break;
				case PlayerExtraStats.StatType.Health:
					currentBonus = DataHolder.GetPlayerStat(PlayerExtraStats.StatType.Health);
					break;
			}//switch

			UpdateText();			
		}//Start

	void OnStatChanged(float newValue)
	{
		currentBonus = newValue;
		UpdateText();
	}

	void UpdateText()
	{
		if(amountHolderText != null)
		{
			// For example, a currentBonus of 2.5 is shown as "+2.5".
			amountHolderText.text = "+" + currentBonus.ToString();
		}//if

		if(amountHolderLabel != null)
		{
			amountHolderLabel.text = "+" + currentBonus.ToString();
		}//if
	}//UpdateText

}//eoclass ZALVITIAInventoryStatView
