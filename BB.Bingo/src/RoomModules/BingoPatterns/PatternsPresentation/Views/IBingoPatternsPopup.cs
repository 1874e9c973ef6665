/*
 * Cancellable patterns popup that ends with a PatternsPopupResult and is set up with a title,
 * subtitle and list of pattern views.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Controllers;
using BB.Bingo.RoomModules.BingoPatterns.PatternsAnimation.Views;

namespace BB.Bingo.RoomModules.BingoPatterns.PatternsPresentation.Views
{
    interface IBingoPatternsPopup : IContentViewWithResult<PatternsPopupResult>, ICancallable
    {
        void SetupPopup(string title, string subTitle, IReadOnlyList<IBingoPatternView> patterns);
    }
}
