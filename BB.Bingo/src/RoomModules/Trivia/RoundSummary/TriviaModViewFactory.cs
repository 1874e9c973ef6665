/*
 * Loads the trivia modifier's round-summary animation view and a reward subview picked by the
 * reward event, then attaches the subview to the animation view. CreateAsync hands both loaders to
 * TransactionsFacade.CreateAllOrDisposeAsync and wires the two views together only when that
 * combined result is not cancelled. Each loader returns an empty OperationResult when it has no
 * path or its resource load does not complete.
 */
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomModules.Trivia.Common;
using BB.Bingo.RoomModules.Trivia.RoundSummary.Views;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.RoundSummary
{
  /// <summary>
  /// Paths come from ITriviaPathsResolver and views from ICreateResourceCommand, both injected.
  /// </summary>
  internal class TriviaModViewFactory : ITriviaModViewFactory
  {
    private readonly ITriviaPathsResolver _triviaPathsResolver;
    private readonly ICreateResourceCommand _createResourceCommand;

    public TriviaModViewFactory(ITriviaPathsResolver triviaPathsResolver, ICreateResourceCommand createResourceCommand)
    {
      _triviaPathsResolver = triviaPathsResolver;
      _createResourceCommand = createResourceCommand;
    }

    public async Task<OperationResult<ITriviaModSummaryAnimView>> CreateAsync(RewardEvent rewardEvent, CancellationToken token)
    {
      var createResult = await TransactionsFacade.CreateAllOrDisposeAsync<ITriviaModSummaryAnimView, ITriviaModSummaryRewardView>(() =>
      {
        return LoadModViewAsync(token);
      }, () =>
      {
        return LoadRewardSubViewAsync(rewardEvent, token);
      }, token);

      // When the combined load is cancelled, no subview is attached and the caller gets an empty
      // result instead of a view.
      if (createResult.IsCancelled)
      {
        return new OperationResult<ITriviaModSummaryAnimView>();
      }

      var animView = createResult.Result.Item1;
      var subview = createResult.Result.Item2;

      // The subview is set before returning, so callers always receive the animation view already
      // holding its reward view.
      animView.SetEventRewardView(subview);

      return new OperationResult<ITriviaModSummaryAnimView>(animView);
    }

    private Task<OperationResult<ITriviaModSummaryAnimView>> LoadModViewAsync(CancellationToken token)
    {
      // If no summary path resolves for the Trivia modifier, an empty result is returned and the
      // resource command is never called.
      if (!_triviaPathsResolver.TryResolveModSummaryPath(BingoModifiers.Trivia, out string path))
      {
        return Task.FromResult(new OperationResult<ITriviaModSummaryAnimView>());
      }

      return _createResourceCommand.ExecuteAsync<ITriviaModSummaryAnimView>(path, DownloadSettings.Default, token);
    }

    private async Task<OperationResult<ITriviaModSummaryRewardView>> LoadRewardSubViewAsync(RewardEvent rewardEvent, CancellationToken token)
    {
      string path;

      // Only milestone and big-mode prize events produce a subview; any other event, or a load
      // that does not complete, falls through to the empty result below.
      switch (rewardEvent)
      {
        case RewardEvent.TriviaModeSummaryMilestonePrize:
          {
            path = _triviaPathsResolver.ResolveMilestoneSummaryPath();

            // The concrete milestone view type is loaded, then wrapped as the shared reward-view
            // interface so both cases return the same type.
            var operation = await _createResourceCommand.ExecuteAsync<ITriviaModMilestoneRewardSummaryView>(path, DownloadSettings.Default, token);

            if (operation.IsCompleted)
            {
              return new OperationResult<ITriviaModSummaryRewardView>(operation.Result);
            }

            break;
          }

        case RewardEvent.TriviaModeSummaryBigModePrize:
          {
            path = _triviaPathsResolver.ResolveBigRewardSummaryPath();

            var operation = await _createResourceCommand.ExecuteAsync<ITriviaModBigRewardSummaryView>(path, DownloadSettings.Default, token);

            if (operation.IsCompleted)
            {
              return new OperationResult<ITriviaModSummaryRewardView>(operation.Result);
            }

            break;
          }
      }

      return new OperationResult<ITriviaModSummaryRewardView>();
    }
  }
}
