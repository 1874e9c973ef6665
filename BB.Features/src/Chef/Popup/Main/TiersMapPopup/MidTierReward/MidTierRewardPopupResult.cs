/*
 * Outcomes a mid-tier reward popup can report; Unknown comes first, so it is the zero default.
 */
namespace BB.Features.Chef.Popup.Main.TiersMapPopup.MidTierReward
{
    public enum MidTierRewardPopupResult
    {
        Unknown,
        Collect,
        PickNow,
        PickLater
    }
}
