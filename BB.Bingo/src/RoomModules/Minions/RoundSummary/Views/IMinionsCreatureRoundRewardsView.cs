/*
 * Declares a round-summary view that is also a disposable content view: it raises
 * ReadyToShowRewards, exposes a container node for the rewards list and is shown asynchronously.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Minions.RoundSummary.Views
{
    internal interface IMinionsCreatureRoundRewardsView
        : IRoundSummaryPartialView
        , IContentView
        , IDisposableOwner
        , IDisposable
    {
        event Action ReadyToShowRewards;
        ContainerNode RewardsListPlaceholder { get; }
        Task ShowAsync();
    }
}
