/*
 * Credits, coins, big win and xp amounts.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class ScreenRewardsDto
    {
        public int credits;
        public int coins;
        public int bigWin;
        public int xp;
    }
}
