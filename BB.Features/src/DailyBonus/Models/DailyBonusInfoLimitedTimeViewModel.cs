/*
 * View model for a limited-time info row: the base row data plus expiration text; no highlight is
 * passed, so the base Highlight stays false.
 */
namespace BB.Features.DailyBonus.Models
{
    public class DailyBonusInfoLimitedTimeViewModel : DailyBonusInfoViewModel
    {
        public readonly string Expiration;

        public DailyBonusInfoLimitedTimeViewModel(DailyBonusInfoColumnType columnType, string title, long amount, string expiration)
            : base(columnType, title, amount)
        {
            Expiration = expiration;
        }
    }
}
