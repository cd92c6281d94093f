/*
 * Pairs an item colour with the sprite it is drawn with.
 */
using System;
using UnityEngine;

[Serializable]
public class SpriteInfo
{
    public ItemColor color;
    public Sprite sprite;
}
