/*
 * Wraps another friend comparer and moves friends whose UserId appears in a priority id list ahead
 * of all the others.
 */
using System;
using System.Collections.Generic;
using BB.Features.GiftCenter.Models;
using BB.Utils;

namespace BB.Features.GiftCenter.Utils
{
    class PriorityFriendComparer : IComparer<FriendViewModel>
    {
        readonly IComparer<FriendViewModel> _comparer;
        readonly string[] _priorityModelIds;

        /// <summary>
        /// A null or empty id list leaves the ordering entirely to the wrapped comparer.
        /// </summary>
        public PriorityFriendComparer(IComparer<FriendViewModel> comparer, string[] priorityModelIds)
        {
            _comparer = comparer;
            _priorityModelIds = priorityModelIds;
        }

        public int Compare(FriendViewModel x, FriendViewModel y)
        {
            // Check if there is a priority sorting
            if (!_priorityModelIds.IsNullOrEmpty())
            {
                var xPriorityIndex = Array.IndexOf(_priorityModelIds, x.UserId);
                var yPriorityIndex = Array.IndexOf(_priorityModelIds, y.UserId);

                // When both friends or neither are in the list, their positions in it are ignored
                // and the wrapped comparer decides. Example: with priority [a], x=a and y=b, the
                // result is -1.
                if (xPriorityIndex > -1 && yPriorityIndex < 0)
                    return -1;
                
                if (xPriorityIndex < 0 && yPriorityIndex > -1)
                    return 1;
            }

            // Apply other sorting
            return _comparer.Compare(x, y);
        }
    }
}
