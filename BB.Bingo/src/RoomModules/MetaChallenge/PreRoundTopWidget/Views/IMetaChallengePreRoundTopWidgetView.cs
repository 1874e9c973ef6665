/*
 * Declares the pre-round top widget. It has a click event, a timer and two reward components, and
 * setters for balance, round and progress. It also shows the last round and final rewards and can
 * disable itself.
 */
using System;
using BB.Assets;
using BB.Features.Views.Components;

namespace BB.Bingo.RoomModules.MetaChallenge.PreRoundTopWidget.Views
{
    internal interface IMetaChallengePreRoundTopWidgetView : IContentView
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
