/*
 * Extends the bingo button path resolver with string paths for Bingo 90 views and the config, plus
 * the ids of optional bundles. Every resolver takes no arguments except the bundle card view path,
 * which depends on a card count.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;

namespace BB.Bingo.RoomBasis.Bingo90.Common
{
    internal interface IBingo90PathResolver : IBingoButtonPathResolver
    {
        /// <summary>
        /// Returns read-only ids, matching the parameter type of WithOptionalBundles on the assets
        /// loader builder.
        /// </summary>
        IReadOnlyCollection<string> GetOptionalBundleIds();
        string ResolveBundleCardViewPath(int cardCount);
        string ResolveTutorialViewPath();
        string ResolveCardSpacingViewPath();
        string ResolveRoundSummaryCardsViewPath();
        string ResolveRoundSummaryPlacesViewPath();
        string ResolveCardViewPath();
        string ResolveFullHouseBingoAnimationViewPath();
        string ResolveBadBingoAnimationViewPath();
        string ResolveLateBingoAnimationViewPath();
        string ResolveConfigPath();
        string ResolvePreviewCardsSwitcherViewPath();
        string ResolvePreviewCardViewPath();
        string ResolveBadBingoCountdownAnimationViewPath();
    }
}
