using System.Collections;
using UnityEngine;

/// <summary>
/// Plays a content's animator states by name (no state waits longer than one frame here).
/// </summary>
public class ContentAnimator
{
    readonly ISlotContent content;

    public ContentAnimator(ISlotContent content)
    {
        this.content = content;
    }

    public void Play(string state)
    {
        Animator animator = content.GetComponentInChildren<Animator>();
        if (animator != null)
        {
            animator.Play(state);
        }
    }

    public IEnumerator PlayAndWait(string state)
    {
        Play(state);
        yield return null;
    }
}
