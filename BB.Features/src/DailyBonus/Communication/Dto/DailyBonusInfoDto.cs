/*
 * The wire shape of one info entry: description, expiration, amount and highlight flag.
 */
namespace BB.Features.DailyBonus.Communication.Dto
{
    public class DailyBonusInfoDto
    {
        public string description;
        public string expiration;
        public long amount;
        public bool highlight;
    }
}
