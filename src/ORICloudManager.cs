using System.Collections.Generic;
using ORUI;
using UnityEngine;

public class ORICloudManager : ORSingletonBase<ORICloudManager>
{
    public List<string> unlockedItems = new List<string>();

    /// <summary>
    /// Keeps the item's name; on an iPhone with iCloud the list is saved there and synced.
    /// </summary>
    public void RegisterUnlockedItemForSync(IORDataContract item)
    {
        unlockedItems.Add(item.ItemName);
        if (Application.platform == RuntimePlatform.IPhonePlayer && ORICloudInterface.IsIcloudAvailable())
        {
            ORICloudInterface.SaveToCloud("unlockedItems", unlockedItems.ToArray());
            ORICloudInterface.SynchronizeData();
        }
    }
}
