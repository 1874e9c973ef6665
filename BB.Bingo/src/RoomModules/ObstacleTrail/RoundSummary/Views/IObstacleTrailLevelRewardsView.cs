/*
 * A level rewards summary part. It takes a level number and exposes a container that holds the
 * rewards list. It raises ReadyToShowRewards and shows asynchronously.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.ObstacleTrail.RoundSummary.Views {
    internal interface IObstacleTrailLevelRewardsView : IRoundSummaryPartialView {

        event Action ReadyToShowRewards;

        ContainerNode RewardsListPlaceholder { get; }

        void SetLevel(int level);

        Task ShowAsync();
    }
}
