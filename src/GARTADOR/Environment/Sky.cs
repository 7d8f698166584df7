/*
 * Tints the sky sprite from startColour toward endColour as the assigned player climbs, reaching
 * endColour once the climb distance hits darkestDistance.
 */
namespace GARTADOR.Environment
{
    using UnityEngine;

    [RequireComponent(typeof(SpriteRenderer))]
    public class Sky : MonoBehaviour
    {
        [SerializeField]
        protected Color startColour = Color.white;

        [SerializeField]
        protected Color endColour = Color.blue;

        [SerializeField]
        protected float darkestDistance = 40.0f;

        [SerializeField]
        protected Player.PlayerController player;

        protected SpriteRenderer sky;

        protected void Awake()
        {
            sky = GetComponent<SpriteRenderer>();
        }

	    protected void Update ()
        {
            // With darkestDistance 40, a climb distance of 20 gives a halfway blend. The clamp
            // holds endColour beyond 40 and startColour below 0.
            sky.color = Color.Lerp(startColour, endColour, Mathf.Clamp(player.GetClimbDistance() / darkestDistance, 0.0f, 1.0f));
        }

    }
}
