/*
 * Sorts ranked users first by ascending rank and puts unranked users (rank 0) last; among unranked
 * users, the current user comes first.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.Ranks.Common.Models;

namespace BB.Bingo.Room.Rank.Common
{
    class UserListComparer : IComparer<RankUser>
    {
        public int Compare(RankUser current, RankUser y)
        {
            if (y.Rank == 0 && current.Rank == 0)
            {
                if (y.IsCurrentUser)
                    return 1;

                return current.IsCurrentUser ? -1 : 0;
            }

            if(y.Rank == 0 && current.Rank > 0)
                return -1;

            if(current.Rank == 0 && y.Rank > 0)
                return 1;


            return current.Rank.CompareTo(y.Rank);
        }
    }
}
