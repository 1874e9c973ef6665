/*
 * Creates the mid-tier gift view and its tooltip for the chef tiers map.
 */
using BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward;

namespace BB.Features.Chef.Popup.Infrastructure
{
    internal interface IChefPopupUiFactory
    {
        IChefTiersMapMidTierGiftView CreateMidTierGiftView();
        IChefTiersMapMidTierGiftTooltip CreateMidTierGiftTooltip();
    }
}
