/*
 * Zone that scales an entering player's climb by scaleY and sets wind safety to 1 while inside.
 * Leaving restores normal motion and sets safety back to 0.
 */
namespace GARTADOR.Environment
{
    using Player;
    using UnityEngine;

    public class SlowAffector : PlayerAffector
    {
        [SerializeField]
        protected float scaleY = 0.5f;

        protected override void PlayerEnters(PlayerController player)
        {
            player.Slow(scaleY);
            player.SetWindSafety(1.0f);
        }

        protected override void PlayerExits(PlayerController player)
        {
            player.StopSlow();
            player.SetWindSafety(0.0f);
        }
    }

}
