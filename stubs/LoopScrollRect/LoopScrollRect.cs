// Stand-in for LoopScrollRect (UnityEngine.UI), the base of LoopVerticalScrollRect: it keeps the window of
// item indexes [itemTypeStart, itemTypeEnd) shown as children of content. No caller names a cell source, so
// new items are never made (NewItemAt* give 0); deleting removes content's first or last child.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LoopScrollRect : UIBehaviour
    {
        // Number of items; a negative count means no end.
        public int totalCount;
        public RectTransform content;

        protected float contentSpacing;
        protected GridLayoutGroup m_GridLayout;
        protected int directionSign;
        protected float threshold;
        protected int itemTypeStart;
        protected int itemTypeEnd;

        protected abstract float GetSize(RectTransform item);

        protected abstract float GetDimension(Vector2 vector);

        protected abstract Vector2 GetVector(float value);

        protected abstract bool UpdateItems(Bounds viewBounds, Bounds contentBounds);

        protected override void Awake()
        {
            base.Awake();
            if (content != null)
            {
                var layout = content.GetComponent<HorizontalOrVerticalLayoutGroup>();
                if (layout != null)
                {
                    contentSpacing = layout.spacing;
                }
                m_GridLayout = content.GetComponent<GridLayoutGroup>();
            }
        }

        // Clears the shown items and starts the window at offset.
        public void RefillCells(int offset = 0)
        {
            if (content != null)
            {
                for (int i = content.childCount - 1; i >= 0; i--)
                {
                    Destroy(content.GetChild(i).gameObject);
                }
            }
            itemTypeStart = offset;
            itemTypeEnd = offset;
        }

        protected float NewItemAtStart()
        {
            return 0;
        }

        protected float NewItemAtEnd()
        {
            return 0;
        }

        protected float DeleteItemAtStart()
        {
            if (content == null || itemTypeEnd <= itemTypeStart || content.childCount == 0)
            {
                return 0;
            }
            var item = content.GetChild(0);
            float size = GetSize(item as RectTransform);
            item.SetParent(null);
            Destroy(item.gameObject);
            itemTypeStart++;
            return size;
        }

        protected float DeleteItemAtEnd()
        {
            if (content == null || itemTypeEnd <= itemTypeStart || content.childCount == 0)
            {
                return 0;
            }
            var item = content.GetChild(content.childCount - 1);
            float size = GetSize(item as RectTransform);
            item.SetParent(null);
            Destroy(item.gameObject);
            itemTypeEnd--;
            return size;
        }
    }
}
