/*
 * Cancellable popup that takes a round number fluently, with ShowInfo to show its info.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Features.Albums.Common.Recomplete.Views
{
    internal interface IRoundPopup : IContentViewWithResult<Unit>, ICancallable
    {
        IRoundPopup WithRound(int round);

        void ShowInfo();
    }
}
