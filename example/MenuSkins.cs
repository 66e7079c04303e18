// Menu part: the tk2d skin and tile lists, each with price tag, shop button (store view),
// commit window and no-money label; the skins also have an upload button and the soldier model.
using System;
using UnityEngine;

public static partial class Scenes
{
	static partial void MenuSkins()
	{
		dynamic skins = ShopList("SkinShop", -4, typeof(UpdateContent));
		skins.modelsToUpdate = new[] { Soldier };
		skins.uploadButton = Obj("Upload", ((Component)skins).transform.root, typeof(tk2dUIItem));
		ShopList("TileShop", 4, typeof(UpdateTileContent)).modelsToUpdate = new GameObject[0];
	}

	static dynamic ShopList(string name, float x, Type list)
	{
		Transform root = Obj(name, null).transform;
		root.localPosition = new Vector3(x, 0, 0);
		GameObject content = Obj("Content", Obj("List", root, typeof(tk2dUIScrollableArea)).transform);
		content.GetComponentInParent<tk2dUIScrollableArea>().contentContainer = content;
		GameObject tag = Obj("PriceTag", root, typeof(tk2dUIItem));
		Obj("Text", tag.transform, typeof(tk2dTextMesh));
		tk2dUIItem shop = Obj("Shop", root, typeof(tk2dUIItem)).GetComponent<tk2dUIItem>();
		shop.OnClick += () => StoreViewController.Instance.PresentViewController();
		GameObject commit = Obj("CommitWindow", root, typeof(tk2dButton));
		Obj("CommitPrice", commit.transform, typeof(tk2dTextMesh));
		commit.SetActive(false);
		dynamic c = content.AddComponent(list);
		c.priceTag = tag;
		c.shopButton = shop;
		c.commitWindow = commit;
		c.doneButton = commit.GetComponent<tk2dButton>();
		c.nomoneywarning = Obj("NoMoney", root, typeof(tk2dTextMesh)).GetComponent<tk2dTextMesh>();
		return c;
	}
}
