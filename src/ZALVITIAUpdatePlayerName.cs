/*
 * Links an InputField on this object to DataHolder.PlayerName. OnEnable fills the field from the
 * stored name, and SetPlayerName strips special characters and writes the result to the field, to
 * any tk2d or UI Text, and to DataHolder.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZALVITIAUpdatePlayerName : MonoBehaviour
{
	private tk2dTextMesh text;
	private Text label;
	private InputField m_input;

	void OnDisable(){
	}
	
	void OnEnable(){
		if(text == null)
		{
			text = transform.GetComponent<tk2dTextMesh>();
		}

		if(label == null)
		{
			label = transform.GetComponent<Text>();
		}
	
		if(m_input == null)
		{
			m_input = transform.GetComponent<InputField>();
		}

		// Needs an InputField on this object; the tk2d and UI Text components are optional.
		m_input.text = DataHolder.PlayerName;
	}

	void Start()
	{
		
	}

	public void SetPlayerName(string pname)
	{
		pname = Extensions.RemoveSpecialCharacters(pname);
		m_input.text = pname;

		if(text != null)
		{			
			text.text = pname;
		}

		if(label != null)
		{
			label.text = pname;
		}

		DataHolder.PlayerName = pname;
	}
}
