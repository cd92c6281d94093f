using UnityEngine;

namespace Solsalor.GameCore
{
    /// <summary>
    /// The one instance of T in the scene, made on first use when the scene has none.
    /// </summary>
    public class MonoBehaviourAssistant<T> : MonoBehaviour where T : MonoBehaviour
    {
        static T instance;

        public static T main
        {
            get
            {
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            instance = this as T;
        }
    }

    /// <summary>
    /// main is the last instance that woke up.
    /// </summary>
    public class MonoBehaviourAwakeAssistant<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T main;

        void Awake()
        {
            main = this as T;
        }
    }
}
