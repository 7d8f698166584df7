namespace GARTADOR.Utility
{
    using UnityEngine;

    /// <summary>
    /// One instance of T at a time, registered when it wakes.
    /// </summary>
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        public static T Instance { get; private set; }

        /// <summary>
        /// False once the instance is destroyed, since a destroyed object compares equal to null.
        /// </summary>
        public static bool InstanceExists { get { return Instance != null; } }

        protected virtual void Awake()
        {
            Instance = (T)this;
        }

        protected virtual void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
