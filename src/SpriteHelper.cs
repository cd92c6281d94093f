/*
 * Sets a sprite on this renderer, or, if none is given, picks one matching the colour of an
 * IColored component found on the parent or grandparent.
 */
using UnityEngine;

public class SpriteHelper : MonoBehaviour
{
    private SpriteRenderer renderer;
    private void Awake()
    {
        renderer = GetComponent<SpriteRenderer>();
    }

    public void SetTeture(Sprite sprite)
    {
        if (sprite)
        {
            renderer.sprite = sprite;
        }
        else
        {
            // The parent is searched first, then the grandparent. If neither has an IColored, the
            // sprite stays unchanged.
            IColored colorObj = transform.parent.GetComponent<IColored>();
            if (colorObj == null)
                colorObj = transform.parent.parent.GetComponent<IColored>();
            if (colorObj != null)
            {
                SpriteInfo info =
                GetComponent<SetSpriteColor>().sprites.Find(x => x.color == colorObj.color);
                renderer.sprite = info.sprite;
            }
        }
    }
}
