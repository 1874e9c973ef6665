/*
 * Declares the horse-race round summary milestone view, a partial summary view that shows and
 * hides a completed milestone and a finishing place asynchronously and raises ShowRewardsRequested
 * when rewards should be shown.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.HorseRace.Common.Models;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HorseRace.RoundSummary.Views
{
  internal interface IHorseRaceSummaryMilestonesView : IRoundSummaryPartialView, BB.Assets.IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable
  {
    event Action ShowRewardsRequested;

    /// <summary>
    /// The milestone type is set with a plain call, apart from the awaitable show and hide calls
    /// that follow.
    /// </summary>
    void SetCompletedMilestoneType(HorseRaceMilestoneType type);

    Task ShowCompleteMilestoneAsync();

    Task HideCompleteMilestoneAsync();

    Task ShowFinishTierAsync(int place);

    Task HideFinishTierAsync(int place);
  }
}
