/*
 * Paths for Blast assets: the item view, the buy-cards indicator and its holder, the
 * start-mini-game badge and its container, and the config.
 */
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.BundleIndicator.Views;
using BB.Bingo.RoomModules.Blast.Common.Models;
using BB.Bingo.RoomModules.Blast.RoundSummary.Views;
using BB.Bingo.RoomModules.Blast.StartMiniGameBadge.Views;
using Core;

namespace BB.Bingo.RoomModules.Blast.Common
{
    interface IBlastPathResolver
    {
        string GetItemViewPath();
        string GetBuyCardsIndicatorPath();
        string GetBuyCardsIndicatorHolderPath();
        string GetStartMiniGameBadgeViewPath();
        string GetStartMiniGameBadgeContainerViewPath();
        string ResolveConfigPath();
    }
}
