/*
 * Checks every frame whether any player's climb distance has reached distanceToWin. The first such
 * player in list order is declared the winner.
 */
namespace GARTADOR.Management
{
    using UnityEngine;

    public class DistanceWinCondition : WinCondition
    {
        [SerializeField]
        protected float distanceToWin = 100;

        protected void Update()
        {
            if (players == null || players.Count == 0) { return; }

            for (int i = 0, c = players.Count; i < c; i++)
            {
                var myPlayer = players[i];
                if (myPlayer.GetClimbDistance() >= distanceToWin)
                {
                    SetGameWon(myPlayer);
                    // The loop stops at the first match, so if two players cross on the same
                    // frame, the lower list index wins.
                    break;
                }
            }
        }
    }
}
