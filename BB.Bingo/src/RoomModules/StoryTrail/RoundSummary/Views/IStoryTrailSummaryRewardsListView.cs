/*
 * Round summary rewards list part: it shows asynchronously, raises ReadyToShowRewards, and offers
 * a container node placeholder where reward views go.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.StoryTrail.RoundSummary.Views
{
    internal interface IStoryTrailSummaryRewardsListView : IRoundSummaryPartialView, IContentView, IDisposableOwner
    {
        event Action ReadyToShowRewards;

        ContainerNode RewardsListPlaceholder { get; }

        Task ShowAsync();
    }
}
