/*
 * Fills the current horizontal input from the Unity input axis named horizontalKeyName. For
 * keyboard keys the raw axis gives unsmoothed -1, 0 or 1.
 */
namespace GARTADOR.Player
{
    using UnityEngine;

    public class KeyboardInput : PlayerInput
    {
        [SerializeField]
        protected string horizontalKeyName = "Horizontal";

        protected override void UpdateCurrentInput()
        {
            currentHorizontalInput = Input.GetAxisRaw(horizontalKeyName);
        }
    }
}
