using System;
using Solsalor.GameCore;

/// <summary>
/// Takes the taps on slots. Regular: a tap plays the slot's group when the board waits for a
/// move. Click: a tap is only handed to onClick (a booster picking its target).
/// </summary>
public class ControlAssistant : MonoBehaviourAssistant<ControlAssistant>
{
    public enum ControlMode
    {
        Regular,
        Click
    }

    ControlMode mode = ControlMode.Regular;

    public event Action<Slot> onClick;

    public void ChangeMode(ControlMode mode)
    {
        this.mode = mode;
    }

    public void OnSlotClick(Slot slot)
    {
        if (mode == ControlMode.Click)
        {
            if (onClick != null)
            {
                onClick(slot);
            }
            return;
        }
        SessionInfo session = SessionInfo.current;
        if (session != null && session.rule.GetMode() == PlayingMode.Wait && session.mBooster.Count == 0)
        {
            if (SessionAssistant.main.Tap(slot))
            {
                MonoSingleton<GuideManager>.Instance.ChectFightSlotClickGuide(slot);
            }
        }
    }
}
