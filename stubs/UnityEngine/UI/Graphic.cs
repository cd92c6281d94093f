// Stand-in for Unity's Graphic, MaskableGraphic, Text, Image (UnityEngine.UI): data holders
// that keep what is set on them and draw nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color { get; set; } = Color.white;
        Material material_;

        // Like Unity, a graphic with no material set has a default one.
        public virtual Material material
        {
            get { return material_ ?? (material_ = new Material { name = "Default UI Material" }); }
            set { material_ = value; }
        }

        public virtual void SetNativeSize()
        {
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        public string text { get; set; } = "";
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }
}
