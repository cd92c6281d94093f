using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The sprite of each colour for a coloured content's icon.
/// </summary>
public class SetSpriteColor : MonoBehaviour
{
    public List<SpriteInfo> sprites = new List<SpriteInfo>();
}
