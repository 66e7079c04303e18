/*
 * Shows a floating text message. Setting Text or calling ShowMessage makes it visible, then Update
 * moves it upward and lowers its alpha until it is invisible, and finally snaps it back to its
 * starting spot. Init caches the Text, the RectTransform, the starting color and the anchored
 * position, and it runs on first use.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class ZALVITIAOnScreenMessage : MonoBehaviour
{
	Text m_text;

	public bool isFading;
	public float fadeOutTime = 5f;

	private string _text;
	private Color initialColor;
	private Vector3 initialPosition;

	[HideInInspector] public RectTransform rectT;

	private bool wasInitialized;
	
	public ZALVITIAOnScreenMessage()
	{
		
	}

	public ZALVITIAOnScreenMessage(string messageText)
	{
		this.Text = messageText;
	}

	public string Text
	{
		get
		{
			return _text;
		}

		set
		{
			if(!wasInitialized){
				Init();
			}

			_text = value;
			m_text.text = _text;
		}
	}

	public void Init()
	{
		m_text = transform.GetComponent<Text>();
		rectT = transform.GetComponent<RectTransform>();
		Debug.Log("inside : " + rectT);
		initialColor = m_text.color;
		initialPosition = rectT.anchoredPosition;
		wasInitialized = true;
		ResetMessage();
	}

	public void ShowMessage()
	{
		if(!wasInitialized)
		{
			Init();
		}			

		// Calling this again mid-fade puts the message back at its start position before showing
		// it again.
		if(isFading) {
			ResetMessage();
		}

		isFading = true;
		m_text.color = initialColor;
	}

	public void ResetMessage()
	{
		isFading = false;
		// The hidden state keeps the original RGB with alpha 0.
		m_text.color = new Color(initialColor.r, initialColor.g, initialColor.b, 0);
		rectT.anchoredPosition = initialPosition;
	}

	void Update () {

		if(isFading)
		{
			rectT.localPosition += new Vector3(0, 200 * Time.deltaTime, 0);
			// Alpha drops by 0.75 per second, so a fully opaque message disappears in about 1.33
			// seconds while rising 200 units per second.
			m_text.color = new Color(m_text.color.r, m_text.color.g, m_text.color.b, m_text.color.a - (0.75f * Time.deltaTime));

			if(m_text.color.a <= 0)
			{
				ResetMessage();
			}
		}//if

	}//Update
}//eoclass ZALVITIAOnScreenMessage
