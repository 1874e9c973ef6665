/*
 * One bonus info entry; LimitedTime is computed from Expiration on every read, so it follows later
 * changes to that field.
 */
namespace BB.Features.DailyBonus.Models
{
    using BB.Utils;

    public class DailyBonusInfoModel
    {
        public long Amount;

        public string Title;

        public string Expiration;

        public bool Highlight;

        public bool LimitedTime
        {
            get { return !Expiration.IsNullOrEmpty(); }
        }
    }
}
