/*
 * Base for trigger zones that act on players. Trigger enter and exit look for a PlayerController
 * on the touching collider's object and pass only players to the subclass hooks. Objects of any
 * other kind are ignored.
 */
namespace GARTADOR.Environment
{
    using Player;
    using UnityEngine;

    [RequireComponent(typeof(Collider))]
    public abstract class PlayerAffector : MonoBehaviour
    {
        protected void OnTriggerEnter(Collider c)
        {
            // GetComponent searches only the collider's own GameObject, so a collider on a child
            // without the controller is not treated as a player.
            PlayerController player = c.GetComponent<PlayerController>();
            if (player != null)
            {
                PlayerEnters(player);
            }
        }

        protected void OnTriggerExit(Collider c)
        {
            PlayerController player = c.GetComponent<PlayerController>();
            if (player != null)
            {
                PlayerExits(player);
            }
        }

        protected abstract void PlayerEnters(PlayerController player);

        protected abstract void PlayerExits(PlayerController player);
    }
}
