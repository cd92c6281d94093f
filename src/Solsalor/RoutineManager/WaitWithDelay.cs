/*
 * Holds a coroutine until the condition first holds, then for delay more seconds of frame time;
 * once the condition has held, it is not checked again.
 */
using System;
using UnityEngine;

namespace Solsalor.RoutineManager
{
    /// <summary>
    /// Yielded in a coroutine: waits until the condition holds, then the delay in seconds.
    /// </summary>
    public class WaitWithDelay : CustomYieldInstruction
    {
        readonly Func<bool> condition;
        readonly float delay;
        /// <summary>
        /// Below zero until the condition holds, then the seconds waited since.
        /// </summary>
        float waited = -1;

        public WaitWithDelay(Func<bool> condition, float delay)
        {
            this.condition = condition;
            this.delay = delay;
        }

        public override bool keepWaiting
        {
            get
            {
                if (waited >= 0)
                {
                    waited += Time.deltaTime;
                }
                else if (condition())
                {
                    waited = 0;
                }
                // With a delay of 0, the wait ends on the frame the condition first holds.
                return waited < 0 || waited < delay;
            }
        }
    }
}
