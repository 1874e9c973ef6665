/*
 * Contract used by the creature rewards state: a ready-to-show signal, the container for the
 * reward list, and the show sequence.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Minions.RoundSummary.Views
{
    internal interface IMinionsCreatureRoundRewardsView : IRoundSummaryPartialView
    {
        event Action ReadyToShowRewards;
        ContainerNode RewardsListPlaceholder { get; }
        Task ShowAsync();
    }
}
