/*
 * Settings for one mode in CardDiscountDto.modes, each with its own bundle discount list; the
 * widget status and percent arrive as strings.
 */
using Core.Utils;

namespace BB.Features.Communication.Authentication.Dto.RoomModules.CardDiscount
{
    public class ModeSettingsDto
    {
        public bool modeBoostActive;
        public string bffWidgetStatus;
        public string modeWidgetPercent;
        public string tooltip;
        public int tooltipDurationInSeconds;
        public BundleDiscountDto[] bundles;
    }
}
