/*
 * Placement states: active, cooling down, being viewed or capped, with Active as 0.
 */
namespace BB.Features.VideoAds.Models
{
    public enum VideoAdsPlacementStatus
    {
        Active,
        Cooldown,
        Viewing,
        CapReached
    }
}
