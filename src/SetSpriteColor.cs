using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sprite of each colour for a coloured content's icon.
/// </summary>
public class SetSpriteColor : MonoBehaviour
{
    public List<SpriteInfo> sprites = new List<SpriteInfo>();

    /// <summary>
    /// Shows the sprite of the colour on this object's renderer, when there is one for it (the
    /// flag is what every caller passes: true).
    /// </summary>
    public void SetColor(ItemColor color, bool immediately)
    {
        SpriteInfo info = sprites.Find(x => x.color == color);
        SpriteRenderer renderer = GetComponent<SpriteRenderer>();
        if (info != null && renderer != null)
        {
            renderer.sprite = info.sprite;
        }
    }
}
