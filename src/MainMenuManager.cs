using UnityEngine;

public class MainMenuManager : MonoBehaviour
{
    private static MainMenuManager _instance;
    public static MainMenuManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<MainMenuManager>();

            return _instance;
        }
    }

    public void CloseInventory()
    {
        InventoryViewController.Instance.CloseViewController();
        // The menu model puts on the armor equipped in the view.
        FindObjectOfType<ZALVITIAUpdateMenuSkin>().ShowArmor(DataHolder.CurrentArmor);
    }
}
