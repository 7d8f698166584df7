/*
 * Base for player input sources. Each Update, the subclass writes currentHorizontalInput.
 * HorizontalInputChanged fires only on frames where that value differs from the previous frame's.
 */
namespace GARTADOR.Player
{
    using UnityEngine;

    public abstract class PlayerInput : MonoBehaviour
    {
        protected float currentHorizontalInput;
        protected float previousHorizontalInput;

        public event System.Action HorizontalInputChanged;
        public float NormalizedHorizontalInput { get { return currentHorizontalInput; } }

        protected virtual void Update()
        {
            UpdateHorizontalInput();
        }

        protected void UpdateHorizontalInput()
        {
            UpdateCurrentInput();
            // This is an exact float comparison. Holding a key that takes the value from 0 to 1
            // fires once, then stays silent until release.
            if (currentHorizontalInput != previousHorizontalInput)
            {
                previousHorizontalInput = currentHorizontalInput;
                if (HorizontalInputChanged != null) { HorizontalInputChanged(); }
            }
        }

        protected abstract void UpdateCurrentInput();
    }
}
