/*
 * Keeps a trigger volume parented under whichever player is currently lowest, and destroys any
 * object that enters the trigger. The kill zone therefore trails the player furthest behind.
 * Update re-queries GameManager each frame but reparents only when the lowest index changes.
 */
namespace GARTADOR.Environment
{
    using Management;
    using Player;
    using UnityEngine;

    [RequireComponent(typeof(Collider))]
    public class ObjectCuller : MonoBehaviour
    {
        protected GameManager manager;
        /// <summary>
        /// Starts at -1 so that the first valid index from GameManager triggers a reparent.
        /// </summary>
        protected int lowestIndex = -1;

        protected void Awake()
        {
            LazyLoad();
        }

        /// <summary>
        /// The manager is cached once found; until then, every Awake and Update repeats the
        /// existence check.
        /// </summary>
        protected void LazyLoad()
        {
            if (manager != null) { return; }
            if (GameManager.InstanceExists)
            {
                manager = GameManager.Instance;
            }
        }

        protected void Update()
        {
            LazyLoad();
            var newLowestIndex = manager.LowestPlayerIndex;
            // An index of -1 from an empty player list equals the initial value, so no reparent
            // happens in that case.
            if (newLowestIndex != lowestIndex)
            {
                lowestIndex = newLowestIndex;
                Reparent();
            }
        }

        protected void Reparent()
        {
            PlayerController myPlayer = manager.GetPlayerByIndex(lowestIndex);
            transform.SetParent(myPlayer.transform);
        }

        protected void OnTriggerEnter(Collider c)
        {
            Destroy(c.gameObject);
        }
    }

}
