/*
 * An obstacle rewards summary part with a rewards list container, a ReadyToShowRewards event and
 * an async show, but no level input.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.ObstacleTrail.RoundSummary.Views {
    internal interface IObstacleTrailObstacleRewardsView : IRoundSummaryPartialView {

        event Action ReadyToShowRewards;

        ContainerNode RewardsListPlaceholder { get; }

        Task ShowAsync();
    }
}
