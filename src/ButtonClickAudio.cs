/*
 * Plays a sound effect when the Button or Toggle on this GameObject fires, choosing the clip from
 * the serialized type. Start wires both listeners, and toggle changes reuse the click routine
 * while ignoring the new value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonClickAudio : MonoBehaviour
{
    [SerializeField]
    private ButtonType type;
    private void Start()
    {
        var btn = this.gameObject.GetComponent<Button>();
        if (btn)
        {
            btn.onClick.AddListener(PlayClickEffect);
        }
        Toggle t = this.gameObject.GetComponent<Toggle>();
        if (t)
        {
            t.onValueChanged.AddListener(PlayToggleEffect);
        }
    }
    void PlayToggleEffect(bool arg0)
    {
        PlayClickEffect();
    }
    void PlayClickEffect()
    {
        string soundName = string.Empty;
        // Only Close and Normal map to a clip name; any other type keeps the initial value.
        switch (type)
        {
            case ButtonType.Close:
                soundName = "CakeDestroying";
                break;
            case ButtonType.Normal:
                soundName = "button_click";
                break;
        }
        SoundPlay.PlaySFX(soundName);
    }
}
