// Stand-in for LoopScrollRect (UnityEngine.UI), the base of LoopVerticalScrollRect. No caller names a cell
// source, so no item is ever made or removed (NewItemAt* and DeleteItemAt* give 0); RefillCells clears content.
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

        public void RefillCells(int offset = 0)
        {
            if (content != null)
            {
                for (int i = content.childCount - 1; i >= 0; i--)
                {
                    Destroy(content.GetChild(i).gameObject);
                }
            }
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
            return 0;
        }

        protected float DeleteItemAtEnd()
        {
            return 0;
        }
    }
}
