/*
 * Percentage and critical amount of bingos left.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class StatsDto
    {
        public int bingosLeftPercentage;
        public int bingosLeftCriticalAmount;
    }
}
