/*
 * Builds content paths for Bingo 90 views and config from the skin name supplied by the info
 * provider. Six bundle ids are formed lazily: a main bundle, and five sub-bundles under the skin's
 * _external folder. Each resolve method appends a file name to one of these ids. Ids are cached on
 * first use, so the skin name must be available before any path is requested, and a later change
 * of skin is not picked up.
 */
using System.Collections.Generic;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;

namespace BB.Bingo.RoomBasis.Bingo90.Common
{
    internal class Bingo90PathResolver : IBingo90PathResolver
    {
        private readonly IBingo90InfoProvider _bingo90InfoProvider;

        /// <summary>
        /// Cached bundle ids; each stays null until its property is first read, then keeps its
        /// first value.
        /// </summary>
        private string _mainBundleId;
        private string _bffBundleId;
        private string _summaryBundleId;
        private string _tutorialBundleId;
        private string _configBundleId;
        private string _previewCardsBingoBundleId;
        
        public Bingo90PathResolver(IBingo90InfoProvider bingo90InfoProvider)
        {
            _bingo90InfoProvider = bingo90InfoProvider;
        }

        /// <summary>
        /// Example: with skin name x, the main id ends in feature_mods/x, and the bff id below ends
        /// in feature_mods/x_external/bff.
        /// </summary>
        private string MainBundleId => _mainBundleId ?? (_mainBundleId = $"dynamic/features/bingo_modules/feature_mods/{_bingo90InfoProvider.SkinName}");

        private string BffBundleId => _bffBundleId ?? (_bffBundleId = $"dynamic/features/bingo_modules/feature_mods/{_bingo90InfoProvider.SkinName}_external/{"bff"}");

        private string SummaryBundleId => _summaryBundleId ?? (_summaryBundleId = $"dynamic/features/bingo_modules/feature_mods/{_bingo90InfoProvider.SkinName}_external/{"round_summary"}");
        
        private string TutorialBundleId => _tutorialBundleId ?? (_tutorialBundleId = $"dynamic/features/bingo_modules/feature_mods/{_bingo90InfoProvider.SkinName}_external/{"tutorial"}");
        
        private string ConfigBundleId => _configBundleId ?? (_configBundleId = $"dynamic/features/bingo_modules/feature_mods/{_bingo90InfoProvider.SkinName}_external/{"config"}");
        
        private string PreviewCardsBundleId => _previewCardsBingoBundleId ?? (_previewCardsBingoBundleId = $"dynamic/features/bingo_modules/feature_mods/{_bingo90InfoProvider.SkinName}_external/{"preview_cards"}");

        /// <summary>
        /// Lists all six bundle ids, which forces each one to be built and cached.
        /// </summary>
        public IReadOnlyCollection<string> GetOptionalBundleIds()
        {
            return new[]
                {MainBundleId, BffBundleId, SummaryBundleId, TutorialBundleId, ConfigBundleId, PreviewCardsBundleId};
        }

        /// <summary>
        /// The card count goes into the file name unchecked; for example, 3 gives a path ending in
        /// _external/bff/cards_3.object.
        /// </summary>
        public string ResolveBundleCardViewPath(int cardCount)
        {
            return $"{BffBundleId}/cards_{cardCount}.object";
        }

        public string ResolveTutorialViewPath()
        {
            return $"{TutorialBundleId}/tutorial#.object";
        }

        public string ResolveCardSpacingViewPath()
        {
            return $"{MainBundleId}/cards_spacing.object";
        }

        public string ResolveRoundSummaryCardsViewPath() => $"{SummaryBundleId}/card_win.object";
        public string ResolveRoundSummaryPlacesViewPath() => $"{SummaryBundleId}/bingo_places.object";

        public string ResolveCardViewPath() => $"{MainBundleId}/card.object";

        public string ResolveFullHouseBingoAnimationViewPath() => $"{MainBundleId}/bingo.object";

        public string ResolveBadBingoAnimationViewPath() => $"{MainBundleId}/bad_bingo.object";

        public string ResolveLateBingoAnimationViewPath() => $"{MainBundleId}/late_bingo.object";
        
        public string ResolveBadBingoCountdownAnimationViewPath() => $"{MainBundleId}/bad_bingo_with_timer.object";
        
        /// <summary>
        /// Unlike the view paths, this one points at a JSON file in the config bundle.
        /// </summary>
        public string ResolveConfigPath() => $"{ConfigBundleId}/config.json";

        /// <summary>
        /// Always succeeds with the main bundle's button path; the card model is not consulted.
        /// </summary>
        public bool TryResolveModBingoButtonPath(BingoCardModel cardModel, out string path)
        {
            path = $"{MainBundleId}/bingo_btn.object";
            return true;
        }

        public string ResolvePreviewCardsSwitcherViewPath() => $"{PreviewCardsBundleId}/cards_view.object";

        public string ResolvePreviewCardViewPath() => $"{PreviewCardsBundleId}/small_card.object";
    }
}
