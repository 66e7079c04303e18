/*
 * Static registry of views: they add themselves on presenting and remove themselves on closing,
 * and one counts as presented only while listed and active.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ORUI
{
    /// <summary>
    /// Keeps the view controllers that are presented.
    /// </summary>
    public static class ORUIManager
    {
        static List<MonoBehaviour> presented = new List<MonoBehaviour>();

        public static void Register(MonoBehaviour view)
        {
            if (!presented.Contains(view))
            {
                presented.Add(view);
            }
        }

        public static void Unregister(MonoBehaviour view)
        {
            presented.Remove(view);
        }

        public static bool IsPresented(MonoBehaviour view)
        {
            // A destroyed view compares equal to null here, so it reads as not presented.
            return view != null && view.gameObject.activeInHierarchy && presented.Contains(view);
        }

        public static bool IsViewControllerTypePresent<T>()
        {
            return presented.Exists(v => v is T && IsPresented(v));
        }
    }
}
