/*
 * Two static helpers. One copies only letters, digits, spaces and underscores into a new string;
 * the other pins a RectTransform to a single point.
 */
using System.Text;
using UnityEngine;

public static class Extensions
{
    /// <summary>
    /// Keeps letters, digits, spaces and '_'.
    /// </summary>
    public static string RemoveSpecialCharacters(string str)
    {
        StringBuilder sb = new StringBuilder();
        foreach (char c in str)
        {
            if (char.IsLetterOrDigit(c) || c == ' ' || c == '_')
            {
                sb.Append(c);
            }
        }
        return sb.ToString();
    }

    /// <summary>
    /// Sets the pivot and both anchors to the same normalized point, so (0.5, 0.5) centres the
    /// transform.
    /// </summary>
    public static void SetPivotAndAnchors(this RectTransform rt, Vector2 point)
    {
        rt.pivot = point;
        rt.anchorMin = point;
        rt.anchorMax = point;
    }
}
