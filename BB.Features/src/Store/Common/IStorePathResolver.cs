/*
 * Resolves asset path strings for the store's popups, balance tiles and items, tooltips,
 * particles, sticky tile separator and overlays. Most calls take no input. Overlay paths and
 * overlay bundle ids come from an asset name, and the boost tooltip item path from a widget name.
 */
namespace BB.Features.Store.Common
{
    internal interface IStorePathResolver
    {
        string GetMainPopupPath();
        string GetInfoPopupPath();
        string GetBoostsBalanceTilePath();
        string GetPowerUpsBalanceTilePath();
        string GetPowerUpsBalanceTitlePath();
        string GetPowerUpsBalanceItemPath();
        string GetPowerUpsBalanceTooltipPath();
        string GetInfoTooltipPath();
        string GetBoostsBalanceTooltipPath();
        string GetBoostsBalanceItemPath();
        string GetParticleItemPath();
        string GetStickyTileSeparatorPath();
        string GetOverlayPath(string asset);
        string GetOverlayPathBundleId(string asset);
        string GetBoostBalanceTooltipItemPath(string widgetName);
    }
}
