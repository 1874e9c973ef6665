/*
 * Orders friend view models by full name using an ordinal, case-insensitive comparison rather than
 * a culture-aware one; Default holds one shared instance.
 */
using System;
using System.Collections.Generic;
using BB.Features.GiftCenter.Models;


namespace BB.Features.GiftCenter.Utils
{
    class AlphabeticalFriendComparer : IComparer<FriendViewModel>
    {
        public static readonly IComparer<FriendViewModel> Default = new AlphabeticalFriendComparer();

        public int Compare(FriendViewModel x, FriendViewModel y)
        {
            return string.Compare(x.FullName, y.FullName, StringComparison.OrdinalIgnoreCase);
        }
    }
}
