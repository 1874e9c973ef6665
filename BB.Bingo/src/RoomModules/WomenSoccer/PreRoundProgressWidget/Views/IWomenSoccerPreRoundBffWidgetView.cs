/*
 * Badge widget that is both a boost timer view and a content view. It raises buy and mini-game
 * button clicks, enables or disables its button, and shows or hides a teaser, optionally with a
 * tooltip whose node it exposes.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using Monosyne.Scene.V3;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundProgressWidget.Views
{
    internal interface IWomenSoccerPreRoundBffWidgetView : IBoostTimerView, IContentView
    {
        event Action BuyButtonClicked;
        event Action MinigameButtonClicked;

        AbstractNode TooltipNode { get; }
        Monosyne.IFramePulse FramePulse { get; }

        void SetButtonEnabled(bool enabled);
        Task ShowTeaserAsync(bool withTooltip, CancellationToken token);
        void HideTeaser();
    }
}
