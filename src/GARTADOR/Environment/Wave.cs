/*
 * Animates a sprite as a looping wave. It bobs the sprite vertically around its starting local
 * position and scrolls its material texture horizontally. Each motion samples its own
 * AnimationCurve with a separate timer that wraps at its own period.
 */
namespace GARTADOR.Environment
{
    using UnityEngine;

    [RequireComponent(typeof(SpriteRenderer))]
    public class Wave : MonoBehaviour
    {
        [SerializeField]
        protected float verticlePeriod;

        [SerializeField]
        protected float scrollingPeriod;

        [SerializeField]
        protected float verticleMagnitude;

        [SerializeField]
        protected AnimationCurve verticleMovement;

        [SerializeField]
        protected AnimationCurve scrollingMovement;

        protected float verticleTime, scrollingTime;
        protected SpriteRenderer renderer;

        /// <summary>
        /// Captured once in Awake, so each frame's vertical offset is applied to this fixed base
        /// rather than added up over frames.
        /// </summary>
        protected Vector3 startingPos;

        protected virtual void Awake()
        {
            startingPos = transform.localPosition;
            renderer = GetComponent<SpriteRenderer>();
        }

        protected void Update()
        {
            VerticleMovement();
            ScrollingMovement();
        }

        protected void VerticleMovement()
        {
            UpdateTimer(ref verticleTime, verticlePeriod);
            transform.localPosition = new Vector3(startingPos.x, startingPos.y + verticleMovement.Evaluate(verticleTime) * verticleMagnitude, startingPos.z);
        }

        protected void ScrollingMovement()
        {
            UpdateTimer(ref scrollingTime, scrollingPeriod);
            // Only the x texture offset comes from the curve; the existing y offset is written
            // back unchanged.
            renderer.material.mainTextureOffset = new Vector2(scrollingMovement.Evaluate(scrollingTime), renderer.material.mainTextureOffset.y);
        }

        /// <summary>
        /// The timer snaps to 0 rather than subtracting the period, so any overshoot is dropped and
        /// curves are sampled roughly over [0, period). A period of 0 or less resets the timer
        /// every frame.
        /// </summary>
        protected void UpdateTimer(ref float time, float period)
        {
            time += Time.deltaTime;
            if (time >= period)
            {
                time = 0;
            }
        }
    }
}
