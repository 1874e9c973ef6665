/*
 * Describes a won jackpot: display index, paid amount and feed-sharing data.
 */
using BB.Features.Feed.Model;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Data
{
    public class WinningJackpotInfo
    {
        public int Index;
        public long Amount;
        public FeedpostModel SharingData;
    }
}
