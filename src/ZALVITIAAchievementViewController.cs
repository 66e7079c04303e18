/*
 * Declares an empty view controller that passes itself as ORUIViewController's type argument.
 */
using UnityEngine;
using ORUI;
using System.Security.Cryptography;

public class ZALVITIAAchievementViewController : ORUIViewController<ZALVITIAAchievementViewController>
{

}
