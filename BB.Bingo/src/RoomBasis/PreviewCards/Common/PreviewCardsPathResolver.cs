/*
 * Builds asset paths for the preview cards views under one bundle folder, which is also returned
 * as the only optional bundle.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomBasis.PreviewCards.Common
{
    internal class PreviewCardsPathResolver : IPreviewCardsPathResolver
    {
        private string _previewCardsBingoBundleId;

        /// <summary>
        /// Built on first access and cached, so the switcher path ends with
        /// "/bingo75/cards_view.object".
        /// </summary>
        private string PreviewCardsBundleId
            => _previewCardsBingoBundleId ??= $"dynamic/features/bingo_modules/preview_cards/{"bingo75"}";

        public IReadOnlyCollection<string> GetOptionalBundleIds() => new[] { PreviewCardsBundleId };

        public string ResolvePreviewCardsSwitcherViewPath() => PreviewCardsBundleId + "/cards_view.object";

        public string ResolvePreviewCardViewPath() => PreviewCardsBundleId + "/small_card.object";

        public string ResolveDefaultBackgroundViewPath() => PreviewCardsBundleId + "/card.object";
    }
}
