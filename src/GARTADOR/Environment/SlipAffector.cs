/*
 * Zone that pushes an entering player downward by slipVelocity through Slip; leaving the zone does
 * nothing.
 */
namespace GARTADOR.Environment
{
    using Player;
    using UnityEngine;

    public class SlipAffector : PlayerAffector
    {
        [SerializeField]
        protected float slipVelocity = 1.0f;

        protected override void PlayerEnters(PlayerController player)
        {
            player.Slip(slipVelocity);
        }

        protected override void PlayerExits(PlayerController player) { }
    }

}
