using UnityEngine;
using System;
using UnityEngine.UI;

public class ZALVITIAAchievementElement : MonoBehaviour
{
	public AchievementDataModel achievementData;
	public Sprite lockedSprite;

	protected Image achievementIcon;
	protected Text achievementDescriptionLabel;
	protected Text achievementTitleLabel;
	protected Text achievementValueBig;
	protected Text achievementValue;
	public Image elementBackground;

	protected bool componentsCached;

	/// <summary>
	/// Parameterless constructor kept for Unity, which builds MonoBehaviours itself; the data is
	/// assigned in the inspector or through InitWithData.
	/// </summary>
	public ZALVITIAAchievementElement ()
	{

	}
	/// <summary>
	/// Builds the data model with the texture stored as a Base64 PNG string so it can travel inside
	/// the JSON file; a null texture leaves image null.
	/// </summary>
	public ZALVITIAAchievementElement (Texture2D achievementImg, string referenceName,string achievementId, int pointValue, bool isHidden, bool achieveableMoreThanOnce, bool isLocked, string preEarnedDescription, string earnedDescription)
	{
		this.achievementData = new AchievementDataModel ();
		byte[] imageBytes = ConvertImage (achievementImg);
		this.achievementData.image = imageBytes != null ? Convert.ToBase64String (imageBytes) : null;
		this.achievementData.referenceName = referenceName;
		this.achievementData.achievementId = achievementId;
		this.achievementData.pointValue = pointValue;
		this.achievementData.isHidden = isHidden;
		this.achievementData.achievableMoreThanOnce = achieveableMoreThanOnce;
		this.achievementData.isLocked = isLocked;
		this.achievementData.preEarnedDescription = preEarnedDescription;
		this.achievementData.earnedDescription = earnedDescription;
	}

	// call this to setup the data for this particular achievement
	public ZALVITIAAchievementElement(AchievementDataModel data)
	{
		achievementData = data;

		// then the element will update itself
		InitWithData(data);
	}

	protected virtual void Start ()
	{
		CacheComponents();

		if (achievementData != null)
		{
			InitWithData(achievementData);
		}
	}

	/// <summary>
	/// The child paths must exist under this transform; a missing one makes Find return null and
	/// GetComponent throws.
	/// </summary>
	protected virtual void CacheComponents ()
	{
		if (componentsCached)
		{
			return;
		}
		achievementIcon = transform.Find("IconBackground/Mask/achievementIcon").GetComponent<Image> ();
		achievementDescriptionLabel = transform.Find("Description").GetComponent<Text> ();
		achievementTitleLabel = transform.Find("Title").GetComponent<Text> ();
		achievementValueBig = transform.Find("AchievementValueBig").GetComponent<Text> ();
		achievementValue = transform.Find("AchievementValue").GetComponent<Text> ();
		elementBackground = transform.GetComponent<Image>();

		componentsCached = true;
	}

	// sets informational data on an achievement element
	public virtual void InitWithData (AchievementDataModel data)
	{
		if (!componentsCached)
		{
			CacheComponents ();
		}

		// set the icon - decrypt the base64 image stored in the data 
		if (!data.isLocked) 
		{
			achievementIcon.sprite = DecryptBase64Image (data.image);
		}
		else 
		{
			//lock it
			achievementIcon.sprite = lockedSprite;
		}

		achievementValue.text = data.pointValue + " Points";
		achievementValueBig.text = data.pointValue.ToString();

		if (data.isLocked) 
		{
			achievementDescriptionLabel.text = data.preEarnedDescription;
		} 
		else 
		{
			achievementDescriptionLabel.text = data.earnedDescription;
		}

		achievementTitleLabel.text = data.referenceName;

	}

	/// <summary>
	/// LoadImage replaces the 64x64 placeholder with the decoded size; the pivot sits at the
	/// bottom-left with 100 pixels per unit. No image gives no sprite.
	/// </summary>
	protected Sprite DecryptBase64Image(string base64Img)
	{
		if (base64Img == null) { return null; }
		// for the decryption we want to convert the data back into bytes
		byte[] bytes = Convert.FromBase64String (base64Img);
		Texture2D texture2D = new Texture2D(64, 64);
		texture2D.LoadImage(bytes);
		texture2D.filterMode = FilterMode.Point;
		texture2D.Apply();
		Rect r = new Rect(0,0,texture2D.width, texture2D.height);
		return Sprite.Create (texture2D, r, new Vector2 (0, 0), 100);
	}

	protected byte[] ConvertImage (Texture2D img)
	{
		if (img == null) { return null; }
		img.filterMode = FilterMode.Point;

		// This only checks for an odd width; an even width can still be NPOT, for example 96.
		if (img.width % 2 != 0)
		{
			// NPOT could be an issue
			Debug.LogWarning("Converted image is NPOT some issues may arise");
		}
		// Any texture 64 or wider is shrunk to 32x32 before encoding, for example 128x128 becomes
		// 32x32.
		if (img.width >= 64)
		{
			// Resize drops the pixels, so the scaled ones are sampled first.
			Color[] scaled = new Color[32 * 32];
			for (int i = 0; i < scaled.Length; i++)
			{
				scaled[i] = img.GetPixelBilinear((i % 32 + 0.5f) / 32f, (i / 32 + 0.5f) / 32f);
			}
			img.Resize(32, 32);
			img.SetPixels(scaled);
			img.Apply();
		}
		// downsize the original texture to take less server space
		// encode the image to an array of bytes for transfer
		img.EncodeToPNG();
		// return the bytes so that we can go ahead and serialize the data
		return img.EncodeToPNG();
	}
}
