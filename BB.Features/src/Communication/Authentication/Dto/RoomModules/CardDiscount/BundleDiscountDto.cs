/*
 * Discount settings for a single bundle under ModeSettingsDto.bundles; showGlow stays false unless
 * the data sets it.
 */
using Core.Utils;

namespace BB.Features.Communication.Authentication.Dto.RoomModules.CardDiscount
{
    public class BundleDiscountDto
    {
        public int bundleId;
        public int cardAmount;
        public int discount;
        public bool isFree;
        public bool showGlow = false;
    }
}
