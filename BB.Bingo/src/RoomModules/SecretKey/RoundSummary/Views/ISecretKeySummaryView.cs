/*
 * Declares a round-summary partial view that hosts other views, an animated view and a generic
 * content view, returns an AbstractAction from ToStatic and offers a void Pick.
 */
using System;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.SecretKey.RoundSummary.Views
{
    internal interface ISecretKeySummaryView : IRoundSummaryPartialView, IContentView, IDisposableOwner, IDisposable
    {
        void AddAnimatedView(ISecretKeySummaryAnimView view);
        
        void AddInternalView(IContentView view);

        AbstractAction ToStatic();
        
        void Pick();
    }
}
