using UnityEngine;
using UnityEngine.UI;

namespace SG
{
    [RequireComponent(typeof(LoopScrollRect))]
    [DisallowMultipleComponent]
    public class InitOnStart : MonoBehaviour
    {
        /// <summary>
        /// Read once in Start. Changing it afterwards does not refill the scroller.
        /// </summary>
        public int totalCount = -1;

        void Start()
        {
            var scroller = GetComponent<LoopScrollRect>();
            scroller.totalCount = totalCount;
            // tell the scroller to reload now (with the updated totalCount)
            scroller.RefillCells(0);
        }
    }
}
