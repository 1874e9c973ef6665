/*
 * Contract for the egg part of the hammer round summary: placeholders for the egg progress bar and
 * rewards list, awaitable show and hide, and a ReadyToShowRewards event.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Hammer.RoundSummary.Views
{
    public interface IHammerEggRewardSummaryView : IRoundSummaryPartialView
    {
        event Action ReadyToShowRewards;

        ContainerNode EggProgressBarPlaceholder { get; }

        ContainerNode RewardsListPlaceholder { get; }

        Task ShowAsync();

        Task HideAsync();
    }
}
