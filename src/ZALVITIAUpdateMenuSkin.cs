/*
 * Applies the chosen skin texture and the armor overlay to this object's renderer. Each enable
 * subscribes to DataHolder.SkinChanged and draws the current armor and skin. PreviewSkin shows
 * another skin for a while, and disabling during a preview restores the chosen one. Each skin
 * change also regenerates the icon when a generator is set.
 */
using UnityEngine;

public class ZALVITIAUpdateMenuSkin : MonoBehaviour
{
	private Renderer _renderer;

	private Renderer m_renderer{
		get{
			if(_renderer == null)
			{
				_renderer = transform.GetComponent<Renderer>();
			}
			return _renderer;
		}
	}

	public ORIconGenerator skinIconGenerator;

	bool isPreviewing;

	/// <summary>
	/// Start repeats the skin draw that OnEnable has already done.
	/// </summary>
	void Start()
	{
		Debug.Log("Selected texture : " + DataHolder.selectedTextureName);

		HandleSkinChanged(DataHolder.selectedTextureName);
	}

	void OnDisable(){
		DataHolder.SkinChanged -= HandleSkinChanged;

		if(isPreviewing)//refresh the current selected skin
		{
			HandleSkinChanged(DataHolder.selectedTextureName);
		}
	}
	
	void OnEnable(){
		DataHolder.SkinChanged += HandleSkinChanged;

		ShowArmor(DataHolder.CurrentArmor);

		HandleSkinChanged(DataHolder.selectedTextureName);
	}

	public void ShowArmor( ORItemData itemdata )
	{
		if( itemdata != null )
		{
			// Armor goes into the _MainTex2 slot of the shared material, so every renderer using
			// that material shows it. The skin, by contrast, goes on .material, which gives this
			// renderer its own copy.
			m_renderer.sharedMaterial.SetTexture( "_MainTex2", itemdata.itemSprite.texture );
		}
		else
		{
			m_renderer.sharedMaterial.SetTexture( "_MainTex2", null );
		}
	}


	public void HideArmor()
	{
		m_renderer.sharedMaterial.SetTexture( "_MainTex2", null ); 
	}

	private void HandleSkinChanged(string skinName)
	{							
		if(isPreviewing){
			// Any real skin change ends a preview, so a later OnDisable does not redraw the skin.
			isPreviewing = false;
		}

		m_renderer.material.mainTexture = DataHolder.ORSkinData[skinName].itemSprite.texture;

		if(skinIconGenerator != null)
		{
			skinIconGenerator.GenerateIcon(DataHolder.ORSkinData[skinName].itemSprite.texture);
		}		
	}

	public void PreviewSkin(string skinName)
	{			
		isPreviewing = true;
		m_renderer.material.mainTexture = DataHolder.ORSkinData[skinName].itemSprite.texture;
	}
}
