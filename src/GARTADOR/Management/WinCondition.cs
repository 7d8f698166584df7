/*
 * Base for win rules. A subclass calls SetGameWon, which disables every player's motor (the winner
 * through SetWinner, the rest through SetLoser) and then raises GameWon. SetPlayers must run
 * before any SetGameWon call, because the list is read there.
 */
namespace GARTADOR.Management
{
    using System.Collections.Generic;
    using UnityEngine;

    public abstract class WinCondition : MonoBehaviour
    {
        protected List<GARTADOR.Player.PlayerController> players;
        public event System.Action<GARTADOR.Player.PlayerController> GameWon;

        protected void SetGameWon(GARTADOR.Player.PlayerController winner)
        {
            // If the winner is not in the list, IndexOf returns -1, and every listed player gets
            // SetLoser.
            int index = players.IndexOf(winner);

            winner.SetWinner();
            for (int i = 0, c = players.Count; i < c; i++)
            {
                if (i != index)
                {
                    players[i].SetLoser();
                }
            }

            // Listeners are notified only after every player's state has been set.
            if (GameWon != null)
            {
                GameWon(winner);
            }
        }

        public void SetPlayers(List<GARTADOR.Player.PlayerController> players)
        {
            this.players = players;
        }
    }

}
