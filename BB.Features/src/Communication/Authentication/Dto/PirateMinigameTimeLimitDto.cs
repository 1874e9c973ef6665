/*
 * Time limits before the first pick and between picks.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PirateMinigameTimeLimitDto
    {
        public int beforePicks;
        public int betweenPicks;
    }
}
