/*
 * Reads the per-reward-type error map of a daily-gifts accept response, either counting errors of
 * one type and status or checking for statuses that have no custom handler.
 */
using System;
using System.Linq;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Communication;
using BB.Features.Models.Rewards;

namespace BB.Features.GiftCenter.Utils
{
    static class AcceptDailyGiftsResponseExtensions
    {
        public static int CountErrorsByType(this AcceptDailyGiftsResponse response, RewardType reward, int status)
        {
            var count = 0;
            // A null map, or a reward type with no entry, gives a count of zero.
            if (response.errors != null && response.errors.TryGetValue(reward, out GiftErrorDto[] gifts))
                foreach (GiftErrorDto error in gifts)
                    if (error.status == status)
                        count++;
            return count;
        }

        public static bool AnyUnhandledErrors(this AcceptDailyGiftsResponse response)
        {
            if (response.errors == null) return false;
            // Errors of all reward types are flattened together; IndexOf returning -1 means the
            // status is not in CustomHandlerStates.
            bool specialErrorTypes = response.errors.SelectMany(e => e.Value)
                                             .Any(e => Array.IndexOf(GiftCenterStatusCodes.CustomHandlerStates, e.status) < 0);
            return specialErrorTypes;
        }
    }
}
