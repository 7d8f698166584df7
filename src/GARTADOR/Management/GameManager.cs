/*
 * Scene-wide singleton that owns the player list. In Awake it hands the list to its WinCondition
 * and subscribes to GameWon. When GameWon fires, it shows the win UI with the winner's name and
 * colour. It also answers queries from other components: the lowest player, the squared distance
 * between players, and a player by index. EnableControllers switches on every player's motor.
 * PlayAgain and MainMenu load build scenes 1 and 0.
 */
namespace GARTADOR.Management
{
    using Player;
    using System.Collections.Generic;
    using UnityEngine;
    using Utility;
    using UnityEngine.SceneManagement;
    using UnityEngine.UI;
    [RequireComponent(typeof(WinCondition))]
    public class GameManager : Singleton<GameManager>
    {
        [SerializeField]
        protected List<PlayerController> players;

        [SerializeField]
        protected GameObject winUI;

        [SerializeField]
        protected UnityEngine.UI.Text winText;

        [SerializeField]
        protected Image winImage;

        protected WinCondition winCondition;

        public bool IsGameWon { get; private set; }

        /// <summary>
        /// Returns the index of the player with the smallest world y, or -1 for an empty list. On a
        /// tie, the earlier index is kept because the comparison is strict.
        /// </summary>
        public int LowestPlayerIndex
        {
            get
            {
                float lowestValue = float.PositiveInfinity;
                int c = players.Count;

                int retVal = -1;
                for (int i = 0; i < c; i++)
                {
                    float y = players[i].transform.position.y;
                    if (y < lowestValue)
                    {
                        retVal = i;
                        lowestValue = y;
                    }
                }

                return retVal;
            }
        }

        public float SqrDistanceBetweenPlayers
        {
            get
            {
                // Returns 0 for an empty list. Otherwise it compares only the players at indices 0
                // and 1.
                if (players.Count <= 0) { return 0; }

                // Uses the squared length, which avoids a square root. Players 30 units apart
                // vertically give 900.
                return (players[0].transform.position - players[1].transform.position).sqrMagnitude;
            }
        }

        public PlayerController GetPlayerByIndex(int i)
        {
            return players[i];
        }

        public void EnableControllers()
        {
            for (int i = 0, c = players.Count; i < c; i++)
            {
                players[i].EnableMotor();
            }
        }

        protected override void Awake()
        {
            base.Awake();
            winCondition = GetComponent<WinCondition>();
            // WinCondition stores this same list reference rather than a copy.
            winCondition.SetPlayers(players);
            winCondition.GameWon += GameWon;
            IsGameWon = false;
        }

        protected override void OnDestroy()
        {
            Unsubscribe();
        }

        protected void GameWon(PlayerController winner)
        {
            // Unsubscribing first makes later GameWon events leave the UI untouched.
            Unsubscribe();
            winUI.SetActive(true);
            winText.text = string.Format("{0} wins", winner.CatName);
            winImage.color = winner.Color;
            IsGameWon = true;
        }

        protected void Unsubscribe()
        {
            // Guards against winCondition never having been assigned.
            if (winCondition != null)
            {
                winCondition.GameWon -= GameWon;
            }
        }

        public void PlayAgain()
        {
            SceneManager.LoadScene(1);
        }

        public void MainMenu()
        {
            SceneManager.LoadScene(0);
        }
    }

}
