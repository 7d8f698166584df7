namespace GARTADOR.CameraControl
{
    using UnityEngine;

    public class CameraShake : MonoBehaviour
    {
        protected float amount;
        protected float timeLeft;
        protected Vector3 offset;

        /// <summary>
        /// Shakes by up to amount for the given seconds, replacing any current shake.
        /// </summary>
        public void ShakeCamera(float shakeAmount, float seconds)
        {
            amount = shakeAmount;
            timeLeft = seconds;
        }

        public void StopShaking()
        {
            timeLeft = 0;
            MoveBy(Vector3.zero);
        }

        protected void Update()
        {
            if (timeLeft <= 0) { return; }
            timeLeft -= Time.deltaTime;
            MoveBy(timeLeft > 0 ? new Vector3(Random.Range(-amount, amount), Random.Range(-amount, amount), 0) : Vector3.zero);
        }

        protected void MoveBy(Vector3 newOffset)
        {
            // The last offset is taken back first, so the shake stays around where the tracking
            // puts the camera.
            transform.position = transform.position - offset + newOffset;
            offset = newOffset;
        }
    }
}
