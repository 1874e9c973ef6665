/*
 * Spin parameters: city, tier, line count, bet and bet interval id.
 */
namespace BB.Slots.Common.Networking.Models
{
    public class SpinRequest
    {
        public int CityId;
        public int Tier;
        public int Lines;
        public int Bet;
        public int BetIntervalId;
    }
}
