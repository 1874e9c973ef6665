/*
 * Blackout front view with a play button click event, an enable toggle for that button and a
 * cancellable open animation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;

namespace BB.Bingo.RoomModules.BlackOut.Views
{
    interface IBlackOutFrontView : IContentView
    {
        event Action PlayButtonClicked;
        
        Task PlayOpenAnimationAsync(CancellationToken token);
        void SetPlayButtonEnabled(bool enabled);
    }
}
