/*
 * Carries header balances of xp, coins, credits and keys, plus an array of boosts.
 */
using BB.Features.Communication.Authentication.Dto;

namespace BB.Features.Communication.User.Dto
{
    public class HeaderDto
    {
        public long xp;
        public long coins;
        public long credits;
        public int keys;
        public BoostDto[] boosts;
    }
}
