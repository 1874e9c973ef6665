/*
 * Specifies a pre-round widget view with boost-timer, content-view and disposable-owner roles. It
 * raises separate events for the buy and minigame buttons, exposes a tooltip node and a frame
 * pulse, and pairs a cancellable awaitable teaser show with a synchronous hide. It also steps fly
 * items forward or backward by mode index and lays modes out from a maximum index.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views
{
    internal interface IThanksgivingPreRoundBffWidgetView : IBoostTimerView, IContentView, IDisposableOwner
    {
        event Action BuyButtonClicked;

        event Action MinigameButtonClicked;

        AbstractNode TooltipNode { get; }

        IFramePulse FramePulse { get; }

        void SetButtonEnabled(bool enabled);

        Task ShowTeaserAsync(bool withTooltip, CancellationToken token);

        void HideTeaser();

        void ShowNextFlyItem(int modeIndex);

        void ShowPreviousFlyItem(int modeIndex);

        void SetModesLayout(int modeMaxIndex);

        void DisableWidget();
    }
}
