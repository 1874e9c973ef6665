/*
 * Progression, bingo count and the tiers affected by it.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class PlainTrailMiniGameDto
    {
        public int progression;
        public int collectedBingos;
        public PlainTrailAffectedTierDto[] affectedTiers;
    }
}
