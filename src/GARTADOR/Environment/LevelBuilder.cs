/*
 * Builds an endless vertical mast from stacked tile prefabs, placing each new tile buildHeight
 * above the previous one, starting at startingPosition. Awake lays down initialBuildNumber tiles
 * with no traps. Each tile is told about this builder through SetBuilder, so later tiles come from
 * BuildNext calls. Every tile may also get a random decal and, after the initial batch, a trap.
 * The trap chance grows with time since the level loaded and with the squared distance between
 * players, read from GameManager.
 */
namespace GARTADOR.Environment
{
    using UnityEngine;

    public class LevelBuilder : MonoBehaviour
    {
        [SerializeField]
        protected GameObject[] decals;

        [SerializeField]
        protected GameObject[] traps;

        [SerializeField]
        protected GameObject[] slipTraps;

        [SerializeField]
        protected Sprite[] mastTiles;

        [SerializeField]
        protected MastTile mastTile;

        [SerializeField]
        protected Transform startingPosition;

        [SerializeField]
        protected int initialBuildNumber = 10;

        [SerializeField]
        protected float buildHeight;

        [SerializeField]
        protected float trapMaxXOffset;

        [SerializeField]
        protected AnimationCurve decalProbability;

        [SerializeField]
        protected AnimationCurve trapProbability;

        [SerializeField]
        protected float maxTrapProbability = 0.5f;

        [SerializeField]
        protected float timeTrapProbability = 300f;

        [SerializeField]
        protected float sqrDistanceProbability = 900f;

        [SerializeField]
        protected float slipProbability = 0.7f;

        /// <summary>
        /// Counts the tiles built so far. Tile n sits at startingPosition.y + buildHeight * (n -
        /// 1), so the first tile lands exactly on the start.
        /// </summary>
        protected int tileNumber = 0;

        protected void Awake()
        {
            for (var i = 0; i < initialBuildNumber; i++)
            {
                // Passing false keeps the opening stretch of mast free of traps.
                BuildNext(false);
            }

        }

        protected void CreateDecal(Vector3 position)
        {
            // A decal appears only when the curve, sampled at a uniform random point in [0, 1],
            // reaches 1. The part of the curve's domain at or above 1 therefore sets the chance.
            if (decalProbability.Evaluate(Random.Range(0.0f, 1.0f)) >= 1.0f)
            {
                Instantiate(decals[Random.Range(0, decals.Length)], position + new Vector3(0, 0, -0.2f), Quaternion.identity);
            }
        }

        protected void CreateTrap(Vector3 position)
        {
            // CalculateTrapProbability is a threshold that falls from 1 toward 1 -
            // maxTrapProbability, so lower thresholds let more random curve samples pass.
            if (trapProbability.Evaluate(Random.Range(0.0f, 1.0f)) >= CalculateTrapProbability())
            {
                // The comparison is true with chance slipProbability: at 0.7, about 70% of traps
                // come from slipTraps and the rest from traps.
                if (Random.Range(0.0f, 1.0f) > 1.0f - slipProbability)
                {
                    GameObject trapToUse = slipTraps[Random.Range(0, slipTraps.Length)];
                    Instantiate(trapToUse, position + new Vector3(Random.Range(-trapMaxXOffset, trapMaxXOffset), 0.0f, -0.3f), trapToUse.transform.rotation);
                }
                else
                {
                    GameObject trapToUse = traps[Random.Range(0, traps.Length)];
                    Instantiate(trapToUse, position + new Vector3(Random.Range(-trapMaxXOffset, trapMaxXOffset), 0.0f, -0.3f), trapToUse.transform.rotation);
                }
            }
        }

        /// <summary>
        /// Calculate and return the probability for a trap to appear
        /// </summary>
        protected float CalculateTrapProbability()
        {
            // Example with timeTrapProbability 300 and maxTrapProbability 0.5: after 150 seconds
            // progress is 150 / 300 * 0.5 = 0.25.
            float progress = Time.timeSinceLevelLoad / timeTrapProbability * maxTrapProbability;
            // With sqrDistanceProbability 900, players 450 squared units apart add 450 / 900 * 0.5
            // = 0.25.
            float sqrDist = GARTADOR.Management.GameManager.Instance.SqrDistanceBetweenPlayers / sqrDistanceProbability * maxTrapProbability;

            // With the two terms above, the sum is 0.5 and the clamp caps it at 0.5, giving a
            // threshold of 0.5. At load time, with the players together, the threshold is 1.
            return 1.0f - Mathf.Clamp(progress + sqrDist, 0.0f, maxTrapProbability);
        }

        public void BuildNext(bool createTraps = true)
        {
            tileNumber++;
            Vector3 newPosition = new Vector3(startingPosition.position.x, startingPosition.position.y + (buildHeight * (tileNumber - 1)), startingPosition.position.z);
            MastTile newTile = Instantiate(mastTile, newPosition, Quaternion.identity);
            // The integer Random.Range excludes its upper bound, so any sprite in mastTiles can be
            // chosen.
            newTile.SetImage(mastTiles[Random.Range(0, mastTiles.Length)]);
            newTile.SetBuilder(this);

            CreateDecal(newPosition);
            if (createTraps)
            {
                CreateTrap(newPosition);
            }
        }
    }

}
