/*
 * Pins the object's world x to 0 every frame while leaving y and z free.
 */
namespace GARTADOR.Environment
{
    using UnityEngine;

    public class WaveParent : MonoBehaviour
    {
        protected void Update()
        {
            transform.position = new Vector3(0, transform.position.y, transform.position.z);
        }
    }
}
