using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets the Image on this object to a sprite of the UI atlas. The atlas holds one child per
/// sprite, named after it, whose Image carries the sprite.
/// </summary>
public class ImageUIHelper : MonoBehaviour
{
    /// <summary>
    /// A sprite name the atlas lacks leaves the image as it is.
    /// </summary>
    public void SetSprite(string spriteName, bool isSetNativeSize = true)
    {
        var atlas = BCResource.Api.AtlasUI;
        var atlasChild = atlas != null ? atlas.transform.Find(spriteName) : null;
        var atlasImage = atlasChild != null ? atlasChild.GetComponent<Image>() : null;
        var image = GetComponent<Image>();
        if (atlasImage == null || atlasImage.sprite == null || image == null)
        {
            return;
        }
        image.sprite = atlasImage.sprite;
        if (isSetNativeSize)
        {
            image.SetNativeSize();
        }
    }
}
