namespace GARTADOR.Player
{
    using UnityEngine;

    [RequireComponent(typeof(Rigidbody), typeof(PlayerInput))]
    public class PlayerMotor : MonoBehaviour
    {
        public enum PlayerState { Idle, Climbing, Slipping }

        [SerializeField]
        protected float strokeVelocity = 10.0f;

        [SerializeField]
        protected float easing = 5.0f;

        [SerializeField]
        protected float idleVelocity = 0.1f;

        protected Rigidbody rigidBody;
        protected PlayerInput input;
        protected float lastStroke;
        protected float slowScale = 1.0f;

        protected void Awake()
        {
            rigidBody = GetComponent<Rigidbody>();
            input = GetComponent<PlayerInput>();
            input.HorizontalInputChanged += Stroke;
        }

        protected void Stroke()
        {
            // A stroke is a new non-zero input on the other side from the last stroke (A, D, A...).
            float side = input.NormalizedHorizontalInput;
            if (!enabled || side == 0 || side * lastStroke > 0) { return; }
            lastStroke = side;
            ChangeYVelocity(strokeVelocity * slowScale);
        }

        protected void FixedUpdate()
        {
            // The mast has no gravity: between strokes the y velocity eases back to 0.
            ScaleYVelocity(Mathf.Clamp(1.0f - easing * Time.deltaTime, 0.0f, 1.0f));
        }

        public PlayerState GetPlayerState()
        {
            float y = rigidBody.velocity.y;
            if (y > idleVelocity) { return PlayerState.Climbing; }
            return y < -idleVelocity ? PlayerState.Slipping : PlayerState.Idle;
        }

        public void ChangeYVelocity(float yVelocity)
        {
            rigidBody.velocity = new Vector3(rigidBody.velocity.x, yVelocity, rigidBody.velocity.z);
        }

        public void ScaleYVelocity(float scaleY)
        {
            ChangeYVelocity(rigidBody.velocity.y * scaleY);
        }

        /// <summary>
        /// Scales the strokes to come; 1 is no slow.
        /// </summary>
        public void Slow(float scale)
        {
            slowScale = scale;
        }
    }
}
