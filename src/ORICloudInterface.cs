/*
 * Static bridge to native iCloud routines linked into the iOS build. Each public method calls its
 * native counterpart only on an iPhone player; on other platforms it does nothing or returns null
 * or false.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class ORICloudInterface : MonoBehaviour
{
    /// <summary>
    /// __Internal binds to functions statically linked into the iOS player, so these entry points
    /// exist only in that build.
    /// </summary>
    [DllImport("__Internal" , EntryPoint = "_SaveToCloud")]
    private static extern void _SaveToCloud(string key, string[] data, int dataCount);

    [DllImport("__Internal", EntryPoint = "_SaveToCloudSingle")]
    private static extern void _SaveToCloudSingle(string key, string data);

    [DllImport("__Internal", EntryPoint ="_LoadFromCloud")]
    private static extern string _LoadFromCloud(string key);

    [DllImport("__Internal", EntryPoint = "_SyncData")]
    private static extern void _SyncData();

    [DllImport("__Internal", EntryPoint = "_IsIcloudAvailable")]
    private static extern int _IsIcloudAvailable();

    public static string LoadFromCloud(string key)
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return _LoadFromCloud(key);
        }

        return null;
    }

    public static void SaveToCloud(string key, string[] data)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The array length is passed separately so the native side knows how many strings to
            // read.
            _SaveToCloud(key, data, data.Length);
        }
    }

    public static void SaveToCloud(string key, string data)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _SaveToCloudSingle(key, data);
        }
    }

    public static void SynchronizeData()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _SyncData();
        }
    }

    public static bool IsIcloudAvailable()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The native call returns an int, and only a value of 1 counts as available.
            return _IsIcloudAvailable() == 1? true : false;
        }

        return false;
    }
}
