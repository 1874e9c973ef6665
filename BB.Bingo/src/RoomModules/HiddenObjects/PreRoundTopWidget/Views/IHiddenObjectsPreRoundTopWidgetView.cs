/*
 * Contract for the Hidden Objects pre-round top widget: it raises Clicked and exposes a countdown
 * timer plus round and final reward components. It sets the balance and the current versus maximum
 * round, shows the last round or final rewards, marks level availability and disables the widget.
 */
using System;
using BB.Assets;
using BB.Features.Views.Components;

namespace BB.Bingo.RoomModules.HiddenObjects.PreRoundTopWidget.Views
{
    internal interface IHiddenObjectsPreRoundTopWidgetView : IContentView
    {
        event Action Clicked;

        ITimerCountdownComponent TimerComponent { get; }
        IRewardsComponent RoundRewardComponent { get; }

        IRewardsComponent FinalRewardComponent { get; }

        void SetBalance(int balance);

        void SetRoundInfo(int currentRound, int maxRound);

        void ShowLastRound();

        void ShowFinalRewards();

        void SetLevelAvailable(bool isLevelAvailable);

        void DisableWidget();
    }
}
