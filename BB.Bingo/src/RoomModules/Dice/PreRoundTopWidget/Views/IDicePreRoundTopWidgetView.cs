/*
 * The pre-round top dice widget. It shows the balance, the current round out of a maximum and the
 * progress, hosts a countdown timer and round and final reward components, and reports clicks.
 */
using BB.Assets;
using BB.Features.Views.Components;
using System;

namespace BB.Bingo.RoomModules.Dice.PreRoundTopWidget.Views
{
    interface IDicePreRoundTopWidgetView : IContentView
    {
        event Action Clicked;

        ITimerCountdownComponent TimerComponent { get; }
        IRewardsComponent RoundRewardComponent { get; }
        IRewardsComponent FinalRewardComponent { get; }

        void SetBalance(int balance);
        void SetRoundInfo(int currentRound, int maxRound);
        void SetProgress(int value);

        void ShowLastRound();
        void ShowFinalRewards();

        void DisableWidget();
    }
}
