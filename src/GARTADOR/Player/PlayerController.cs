/*
 * Per-player wrapper around PlayerMotor. It records the highest y reached, to report climb
 * distance, and forwards velocity changes to the motor. When zones slow the player or make them
 * slip, it adds camera shake through an optional CameraShake and plays random squish or squeal
 * sounds. The motor starts disabled in Awake and waits for GameManager.EnableControllers. It is
 * disabled again, with y velocity zeroed, once a winner is set.
 */
namespace GARTADOR.Player
{
    using CameraControl;
    using System.Collections.Generic;
    using UnityEngine;

    [RequireComponent(typeof(PlayerMotor))]
    public class PlayerController : MonoBehaviour
    {
        private Rigidbody rigidBody;
        protected PlayerMotor motor;
        private CameraShake cameraShaker;

        [SerializeField]
        protected Camera followCamera;

        [SerializeField]
        protected List<AudioSource> squeels;

        [SerializeField]
        protected List<AudioSource> squishes;

        /// <summary>
        /// Highest world y seen in FixedUpdate. It starts at 0, so positions below 0 never count.
        /// </summary>
        protected float _maxClimbDistance;
        protected float windSafety;

        [SerializeField]
        protected string catName = "Player";
        public string CatName { get { return catName; } }

        [SerializeField]
        protected Color color = Color.white;
        public Color Color { get { return color; } }

        public float GetClimbDistance()
        {
            // Scales world units down by 10. A peak y of 250 reports 25, the value read by
            // DistanceWinCondition and Sky.
            return _maxClimbDistance / 10.0f;
        }

        public float GetClimbSpeed()
        {
            return rigidBody.velocity.y / 10.0f;
        }

        public PlayerMotor.PlayerState GetPlayerState()
        {
            return motor.GetPlayerState();
        }

        /// <summary>
        /// Enables the player's movement controller.
        /// </summary>
        public void EnableMotor()
        {
            motor.enabled = true;
        }

        protected void Awake()
        {
            motor = GetComponent<PlayerMotor>();
            rigidBody = GetComponent<Rigidbody>();

            if (followCamera)
            {
                // Camera shake is optional: without a follow camera, or without a CameraShake on
                // it, shaking is skipped.
                cameraShaker = followCamera.GetComponent<CameraShake>();
            }

            // Players cannot move until EnableControllers turns the motor back on.
            motor.enabled = false;
        }

        protected void FixedUpdate()
        {
            Vector3 currentPos = rigidBody.transform.position;
            if (currentPos.y > _maxClimbDistance)
            {
                _maxClimbDistance = rigidBody.transform.position.y;
            }
        }

        public void ChangeYVelocity(float yVelocity)
        {
            motor.ChangeYVelocity(yVelocity);
        }

        public void ScaleYVelocity(float scaleY)
        {
            motor.ScaleYVelocity(scaleY);
        }

        public void Slow(float amount)
        {
            motor.Slow(amount);
            if (cameraShaker)
            {
                cameraShaker.ShakeCamera(1.0f, 5.0f);
            }

            if (squishes.Count != 0)
            {
                // A squish plays only while moving upward at 1 unit per second or faster. A
                // randomly picked source that is already playing is left alone.
                if (rigidBody.velocity.y >= 1)
                {
                    int rand = Random.Range(0, squishes.Count);
                    var squish = squishes[rand];

                    if (!squish.isPlaying)
                    {
                        squish.Play();
                    }
                }
            }
        }

        public void StopSlow()
        {
            // Passes 1 to the motor's Slow to end the slow effect applied by Slow.
            motor.Slow(1.0f);
            if (cameraShaker)
            {
                cameraShaker.StopShaking();
            }
        }

        public void Slip(float slipVelocity)
        {
            // The value is negated, so a positive slipVelocity drives the player downward.
            motor.ChangeYVelocity(-slipVelocity);
            if (cameraShaker)
            {
                cameraShaker.ShakeCamera(3.0f, 0.3f);
            }

            if (squeels.Count != 0)
            {
                int rand = Random.Range(0, squeels.Count);
                var squeel = squeels[rand];
                // Unlike squishes, a squeal plays even if that source is already playing,
                // restarting it.
                squeel.Play();
            }
        }

        public void SetWindSafety(float safety)
        {
            windSafety = safety;
        }

        public void SetWinner() { DisableMotor(); }
        public void SetLoser() { DisableMotor(); }
        protected void DisableMotor()
        {
            // The y velocity is set to 0 before the motor is switched off.
            motor.ChangeYVelocity(0.0f);
            motor.enabled = false;
        }

    }
}
