using UnityEngine;

namespace Assets.Game.Scripts.Util
{
    public static class TransformExtensions
    {
        /// <summary>
        /// Local position and rotation back to zero, scale to one.
        /// </summary>
        public static void Reset(this Transform transform)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
            transform.localScale = Vector3.one;
        }
    }
}
