/*
 * Per-bundle increment of a jackpot; both promo values are nullable so absent and zero stay
 * distinct.
 */
using Newtonsoft.Json;
namespace BB.Features.Communication.Authentication.Dto
{
    public class LightningJackpotIncrementDto
    {
        public int bundleId;
        public int value;
        public int? staticPromoValue;
        public int? dynamicPromoValue;
    }
}
