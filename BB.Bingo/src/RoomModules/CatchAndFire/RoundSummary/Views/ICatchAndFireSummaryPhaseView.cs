/*
 * Declares the phase summary, a round summary part with a placeholder for the rewards list, an
 * awaitable show and a ReadyToShowRewards event.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.RoundSummary.Views
{
    internal interface ICatchAndFireSummaryPhaseView : IRoundSummaryPartialView, IContentView, IDisposableOwner
    {
        event Action ReadyToShowRewards;
        ContainerNode RewardsListPlaceholder { get; }
        Task ShowAsync();
    }
}
