/*
 * TipMessage variant that finds its Text among child objects rather than on its own GameObject,
 * and keeps the inherited setTip behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomMessage : TipMessage
{
    public override void Awake()
    {
        animator = GetComponent<Animator>();
        textMessage = GetComponentInChildren<Text>();
    }
}
