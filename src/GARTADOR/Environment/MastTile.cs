namespace GARTADOR.Environment
{
    using Player;
    using UnityEngine;

    [RequireComponent(typeof(SpriteRenderer), typeof(Collider))]
    public class MastTile : MonoBehaviour
    {
        protected LevelBuilder builder;
        protected bool reached;

        public void SetImage(Sprite image)
        {
            GetComponent<SpriteRenderer>().sprite = image;
        }

        public void SetBuilder(LevelBuilder levelBuilder)
        {
            builder = levelBuilder;
        }

        protected void OnTriggerEnter(Collider c)
        {
            // Only the first cat to reach this tile builds the next one, so the mast grows ahead of
            // the leader.
            if (reached || c.GetComponent<PlayerController>() == null) { return; }
            reached = true;
            builder.BuildNext();
        }
    }
}
