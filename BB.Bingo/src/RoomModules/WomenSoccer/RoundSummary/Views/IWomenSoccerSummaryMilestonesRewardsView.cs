/*
 * Round-summary partial view for milestone rewards. It takes a mode index and offers a container
 * node for the rewards list. It shows itself asynchronously, optionally with the boost activated,
 * and raises an event when rewards can be shown.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.WomenSoccer.RoundSummary.Views;

internal interface IWomenSoccerSummaryMilestonesRewardsView : IRoundSummaryPartialView, IContentView, IDisposableOwner
{
    event Action ReadyToShowRewards;
    
    ContainerNode RewardsListPlaceholder { get; }

    void SetMode(int index);
    Task ShowAsync(bool withBoostActivated);
}
