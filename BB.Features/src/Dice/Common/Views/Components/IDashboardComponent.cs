/*
 * Declares the dashboard: a map button click event, round and event reward components, round
 * progress, the state of the event rewards container and blocking of the map button.
 */
using System;
using BB.Features.Views.Components;

namespace BB.Features.Dice.Common.Views.Components
{
    internal interface IDashboardComponent
    {
        event Action MapButtonClicked;

        IRewardsComponent RoundRewardsComponent { get; }

        IRewardsComponent EventRewardsComponent { get; }

        void SetRoundProgress(int currentRound, int totalRounds);

        void SetEventRewardsContainerState(bool isLastMission);

        /// <summary>
        /// Blocking hands back an IDisposable. UnblockMapButton is a separate call that takes no
        /// token.
        /// </summary>
        IDisposable BlockMapButton();
        void UnblockMapButton();
    }
}
