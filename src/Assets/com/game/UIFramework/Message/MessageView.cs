/*
 * Shows a message on a Unity text label and replays its animation by reactivating the object; the
 * object deactivates itself when the AnimEnd component reports the animation has finished.
 */
using UnityEngine;
using UnityEngine.UI;
namespace Assets.com.game.UIFramework.Message
{
    public class MessageView : MonoBehaviour
    {
        [SerializeField]
        public Text StrText;
        [SerializeField]
        public Animator Anim;
        [SerializeField]
        public AnimEnd AnimEnd;


        protected void Awake()
        {
            AnimEnd.Action0 = Hide;

        }

       public void Show(string str)
       {
           StrText.text = str;
           // Turning the object off and on replays the entry animation from its start, even when a
           // message is already showing.
           gameObject.SetActive(false);
           gameObject.SetActive(true);
       }

        void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
