/*
 * Partial round summary view for balloon rewards. It has a non-null rewards list placeholder and a
 * non-null awaitable show, and it raises an event when it is ready to show rewards.
 */
using System;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using JetBrains.Annotations;
using System.Threading.Tasks;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Balloons.RoundSummary.Views
{
    internal interface IBalloonsRoundRewardsView : IRoundSummaryPartialView
    {
        event Action ReadyToShowRewards;
        
        [NotNull]
        ContainerNode RewardsListPlaceholder { get; }
        
        [NotNull]
        Task ShowAsync();
    }
}
