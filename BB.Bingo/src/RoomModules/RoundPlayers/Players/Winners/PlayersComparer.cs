/*
 * Sorts players so that winners (Rank above 0) come first in ascending rank, followed by players
 * of rank 0 with the current user ahead of the rest. For example, ranks 2, 0 and 1 sort as 1, 2,
 * 0.
 */
using System.Collections.Generic;
using BB.Bingo.RoomModules.RoundPlayers.Common.Models;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Winners
{
    internal class PlayersComparer : IComparer<PlayerModel>
    {
        public int Compare(PlayerModel @this, PlayerModel other)
        {
            if (IsNeitherWinners(@this, other))
            {
                return ComparePlayers(@this, other);
            }

            if (@this.Rank > 0 && other.Rank == 0)
            {
                return -1;
            }

            if (@this.Rank == 0 && other.Rank > 0)
            {
                return 1;
            }

            return @this.Rank.CompareTo(other.Rank);
        }

        private static bool IsNeitherWinners(PlayerModel player, PlayerModel other)
        {
            return player.Rank == 0 && other.Rank == 0;
        }

        private static int ComparePlayers(PlayerModel player, PlayerModel other)
        {
            // other is checked first, so two players both marked as the current user compare as 1.
            // Two other players compare as 0.
            if (other.IsCurrentUser)
            {
                return 1;
            }

            if (player.IsCurrentUser)
            {
                return -1;
            }

            return 0;
        }
    }
}
