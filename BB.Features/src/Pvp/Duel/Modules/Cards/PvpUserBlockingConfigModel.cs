/*
 * Holds the bad-daub limit, a running bad-daub count, and the blocking duration for each blocking
 * type, with the durations converted from milliseconds to TimeSpan.
 */
using BB.Features.Pvp.Duel.Communication.Models;
using System;
using System.Collections.Generic;

namespace BB.Features.Pvp.Duel.Modules.Cards
{
    internal class PvpUserBlockingConfigModel
    {
        private readonly int _badDaubsLimit;
        private readonly Dictionary<UserBlockingType, TimeSpan> _blockingDurationMs;

        private int _badDaubsCount;

        public PvpUserBlockingConfigModel(int badDaubsLimit, int badDaubsBlockingDurationMs, int badBingoBlockingDurationMs)
        {
            _badDaubsLimit = badDaubsLimit;
            _blockingDurationMs = new Dictionary<UserBlockingType, TimeSpan>
            {
                [UserBlockingType.BadDaubLimitReached] = TimeSpan.FromMilliseconds(badDaubsBlockingDurationMs),
                [UserBlockingType.BadBingo] = TimeSpan.FromMilliseconds(badBingoBlockingDurationMs),
            };
        }

        public bool IsBadDaubsLimitReached => _badDaubsCount >= _badDaubsLimit;

        /// <summary>
        /// Counts up to the limit, then starts over at 1. With a limit of 3 the count runs 1, 2, 3,
        /// 1, so the limit reads as reached after every third call. With a limit of 0, every call
        /// reports it reached.
        /// </summary>
        public void AddBadDaub()
        {
            if (_badDaubsCount < _badDaubsLimit)
            {
                ++_badDaubsCount;
                return;
            }

            _badDaubsCount = 1;
        }

        public TimeSpan GetBlockingDuration(UserBlockingType blockingType)
        {
            // The TryGetValue result is ignored, so a type without an entry yields TimeSpan.Zero.
            _blockingDurationMs.TryGetValue(blockingType, out var removeDuration);
            return removeDuration;
        }
    }
}
