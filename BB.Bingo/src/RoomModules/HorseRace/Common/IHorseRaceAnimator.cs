/*
 * Animator contract for horse race fly animations: rewards on the round summary and the user
 * participant mask in the pre-round widget. Each method takes the views involved, a frame pulse
 * and a cancellation token, and returns a task. The caller can therefore await each animation or
 * cancel it.
 */
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomModules.HorseRace.Bff;
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using BB.Bingo.RoomModules.HorseRace.MiniGame.Views;
using BB.Bingo.RoomModules.HorseRace.PreRoundWidget.Views;
using BB.Bingo.RoomModules.HorseRace.RoundSummary.Views;
using BB.Features.Models.Rewards;
using Monosyne;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HorseRace.Common
{
    interface IHorseRaceAnimator
    {
        /// <summary>
        /// General and additional rewards are animated by separate methods with identical
        /// parameters. Each takes the reward list together with the config, the milestones
        /// container, the summary view and its context.
        /// </summary>
        Task FlySummaryGeneralRewardsAsync(IReadOnlyList<RewardModel> rewards, HorseRaceConfig config, IHorseRaceSummaryMilestonesContainerView milestonesContainerView, RoomBasis.RoundSummary.SummaryScreen.IRoundSummaryView roundSummaryView, RoundSummaryContext roundSummaryContext, IFramePulse framePulse, CancellationToken token);
        Task FlySummaryAdditionalRewardsAsync(IReadOnlyList<RewardModel> rewards, HorseRaceConfig config, IHorseRaceSummaryMilestonesContainerView milestonesContainerView, RoomBasis.RoundSummary.SummaryScreen.IRoundSummaryView roundSummaryView, RoundSummaryContext roundSummaryContext, IFramePulse framePulse, CancellationToken token);
        /// <summary>
        /// The mask animation receives three views: the fly item, the Bff card-selection view and
        /// the pre-round widget.
        /// </summary>
        Task FlyPreRoundParticipantMaskAsync(IHorseRacePreRoundUserParticipantMaskFlyItemView maskFlyItemView, IHorseRaceBffOverCardSelectionView bffOverCardSelectionView, IHorseRacePreRoundWidgetView widgetView, IFramePulse framePulse, CancellationToken token);
    }
}
