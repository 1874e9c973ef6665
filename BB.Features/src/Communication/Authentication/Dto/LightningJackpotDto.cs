/*
 * One jackpot with id, value, integer state and per-bundle increments; a missing promo value stays
 * null rather than 0.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class LightningJackpotDto
    {
        public int id;
        public int value;
        public int? staticPromoValue;
        public int state;
        public LightningJackpotIncrementDto[] increments;
    }
}
