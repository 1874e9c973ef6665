/*
 * Supplies optional bundle ids and the asset paths for the switcher view, a preview card view and
 * the default background.
 */
using System.Collections.Generic;

namespace BB.Bingo.RoomBasis.PreviewCards.Common
{
    internal interface IPreviewCardsPathResolver
    {
        IReadOnlyCollection<string> GetOptionalBundleIds();

        string ResolvePreviewCardsSwitcherViewPath();

        string ResolvePreviewCardViewPath();

        string ResolveDefaultBackgroundViewPath();
    }
}
