/*
 * Shows a tip string on a Text on the same GameObject and plays the "Show" animation. Awake is
 * virtual so subclasses can find their components elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipMessage : MonoBehaviour
{
    protected Animator animator;
    protected Text textMessage;

    public virtual void Awake()
    {
        animator = GetComponent<Animator>();
        textMessage = GetComponent<Text>();
    }

    public virtual void setTip(string tips)
    {
        textMessage.text = tips;
        // Reactivating the object before playing lets a new tip restart cleanly even while one is
        // visible.
        gameObject.SetActive(false);
        gameObject.SetActive(true);
        animator.Play("Show");
    }
}
