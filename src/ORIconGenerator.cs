using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a texture as the sprite of this object's Image.
/// </summary>
public class ORIconGenerator : MonoBehaviour
{
    public void GenerateIcon(Texture2D texture)
    {
        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one * 0.5f);
        sprite.name = texture.name;
        GetComponent<Image>().sprite = sprite;
    }
}
