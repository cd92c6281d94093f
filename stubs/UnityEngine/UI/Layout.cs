// Stand-in for Unity's layout components, LayoutRebuilder and LayoutUtility (UnityEngine.UI): data
// holders; nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint
        {
            Flexible,
            FixedColumnCount
        }

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Constraint constraint { get; set; }
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
        }
    }

    // Without layout, the preferred size is the RectTransform's own size.
    public static class LayoutUtility
    {
        public static float GetPreferredHeight(RectTransform rect)
        {
            return rect.rect.height;
        }
    }
}
