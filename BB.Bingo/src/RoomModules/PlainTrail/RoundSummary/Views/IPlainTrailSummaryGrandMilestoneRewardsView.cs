/*
 * A partial round summary view for grand milestone rewards: set the mode, show it asynchronously,
 * and place reward items under the placeholder node; ReadyToShowRewards signals when rewards may
 * be shown.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;

using Monosyne.Scene.V3;

using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.PlainTrail.RoundSummary.Views
{
    internal interface IPlainTrailSummaryGrandMilestoneRewardsView : IRoundSummaryPartialView
    {
        event Action ReadyToShowRewards;

        ContainerNode RewardsListPlaceholder { get; }
        void SetMode(int modeIndex);
        Task ShowAsync();
    }
}
