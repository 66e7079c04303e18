/*
 * Fills a shop button from a Unity IAP product: its localized title and price, a coin sprite, and
 * a click listener that buys it through IAPManager. Consumables are bought by store-specific id,
 * other products by the product itself.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

[RequireComponent(typeof(Button))]
public class StoreButton : MonoBehaviour
{
	public Text nameLabel;
	public Text priceLabel;
	public Image image;

    Button m_Button;

    public void InitButton(Product product, Sprite coinSprite)
    {
        if(m_Button == null)
        {
            m_Button = GetComponent<Button>();
        }
        nameLabel.text = product.metadata.localizedTitle;
        priceLabel.text = product.metadata.localizedPriceString;

        if (product.definition.type == ProductType.Consumable)
        {
            m_Button.onClick.AddListener(() => {
                // BuyConsumable goes ahead only if this store-specific id is in IAPManager's
                // consumable list.
                IAPManager.Instance.BuyConsumable(product.definition.storeSpecificId);
            });
        }
        else
        {
            m_Button.onClick.AddListener(() => {
                IAPManager.Instance.BuyNonConsumable(product);
            });
        }

		image.sprite = coinSprite;
    }
}
