/*
 * Creates the views of the choose-your-reward popup. CreatePopupAsync loads the popup scene and
 * one reward wrapper per set reward from the skin folder, then hands the wrappers to the popup. If
 * the group does not complete, it reports an error. After a select, CreateUpdatedRewardViewsAsync
 * places the chosen and unchosen rewards by position and builds a view with a simple description
 * for each. It reports cancelled views and waits for remote styles before returning.
 */
using BB.Features.ChooseYourReward.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.StyleUi.Views;
using BB.Features.Views.Components;
using BB.Utils;
using BB.UnitOfWork;
using Monosyne.Utils;
using Core;

namespace BB.Features.ChooseYourReward.Popup.View
{
    internal class ChooseYourRewardViewFactory : IChooseYourRewardViewFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IChooseYourRewardPathResolver _pathResolver;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IErrorHandler _errorHandler;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;

        public ChooseYourRewardViewFactory(ICreateResourceCommand createResourceCommand,
            IChooseYourRewardPathResolver pathResolver,
            IRewardViewFactory rewardViewFactory,
            IErrorHandler errorHandler,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _rewardViewFactory = rewardViewFactory;
            _errorHandler = errorHandler;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
        }

        public async Task<IOperationResult<IChooseYourRewardPopupView>> CreatePopupAsync(ChooseYourRewardOptionsModel model, CancellationToken token)
        {
            var skinPath = model.SkinPath;
            // Creates one wrapper per set reward, in SetRewards order, each loaded from that
            // reward's hidden skin id.
            var createWrappersTasksWithFunc = model.SetRewards.Select(r => CreateRewardWrapperViewAsync(skinPath, r.Options.ChooseYourRewardChoice.HiddenRewardSkinId, token)).WrapTasksWithFunc();

            // The popup and all wrappers are requested as one group. Only a completed result is
            // unpacked into the popup view and its wrappers.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(token, () => CreatePopupAsync(skinPath, token), createWrappersTasksWithFunc);

            if (result.IsCompleted)
            {
                var (popupView, rewardsWrapperViews) = result.Result;
                popupView.SetRewardWrapperViews(rewardsWrapperViews);
                return new OperationResult<IChooseYourRewardPopupView>(popupView);
            }
            // When the group is not completed, the skin path is reported and an empty result is
            // returned.
            _errorHandler.Handle(new ReportableError(Errors.ChooseYourRewardCreateResourcesError, $"Can't create skin with path = {model.SkinPath}"));
            return new OperationResult<IChooseYourRewardPopupView>();
        }

        public async Task<IOperationResult<(int rewardIndex, RewardViewDescriptionHolder view)>> CreateRewardViewAsync(int rewardIndex,
            RewardModel rewardModel,
            CancellationToken token)
        {
            // The index is returned with the view so callers running these in parallel can tell
            // which position each result belongs to.
            var result = await _rewardViewFactory.CreateAsync(rewardModel, token).ThenDisposeResultIfCancelledAsync(token);
            if (result.IsCompleted)
            {
                var holder = new RewardViewDescriptionHolder(result.Result, _rewardDescriptionTextCreator.CreateSimple(rewardModel));
                return new OperationResult<(int rewardIndex, RewardViewDescriptionHolder view)>((rewardIndex, holder));
            }

            return new OperationResult<(int rewardIndex, RewardViewDescriptionHolder view)>();
        }

        public async Task<Dictionary<int, RewardViewDescriptionHolder>> CreateUpdatedRewardViewsAsync(ChooseYourRewardSelectModel selectModel,
            int chosenIndex,
            Dictionary<int, int> revealedRewardsPositions,
            CancellationToken token)
        {
            // Holds the option ids of unchosen rewards not already revealed at any position, in
            // UnchosenRewards order. GetRewardByIndex takes from this queue for each position that
            // is neither chosen nor revealed.
            var hiddenRewardsIds = selectModel.UnchosenRewards
                .Where(r => !revealedRewardsPositions.ContainsValue(r.Options.ChooseYourRewardChoice.SetOptionId))
                .Select(r => r.Options.ChooseYourRewardChoice.SetOptionId)
                .ToQueue();

            // There is one position per unchosen reward plus one for the chosen reward. Example:
            // unchosen ids are 10, 11 and 12, the chosen index is 1 and revealed is {3: 12}. The
            // queue is then 10, 11, so positions 0 to 3 get 10, the chosen reward, 11 and 12.
            var updatedRewards = Enumerable.Range(0, selectModel.UnchosenRewards.Length + 1).SelectArray(i => GetRewardByIndex(i, selectModel, chosenIndex, revealedRewardsPositions, hiddenRewardsIds));

            // Views are created in parallel. Task.WhenAll keeps the order of updatedRewards, so
            // operation i belongs to position i.
            var createViewsOperations = await Task.WhenAll(updatedRewards.Select((r, i) => CreateRewardViewAsync(i, r, token)));
            // Cancelled operations are reported by reward type.
            if (createViewsOperations.Any(o => o.IsCancelled))
            {
                var notCreatedRewards = updatedRewards.Where((_, i) => createViewsOperations[i].IsCancelled);
                ReportNotCreatedRewards(notCreatedRewards);
            }

            // The dictionary is keyed by position and holds only completed views, so callers must
            // expect some positions to be missing.
            var completedResults = createViewsOperations.Where(o => o.IsCompleted).Select(o => o.Result).ToArray();
            // Returns only after every completed view that is remote-styled has its style applied.
            await WaitStyleUiAppliedAsync(completedResults.Select(r => r.Item2.View));
            return completedResults.ToDictionary(r => r.rewardIndex, r => r.Item2);
        }

        private static Task WaitStyleUiAppliedAsync(IEnumerable<IContentView> views)
        {
            // Views that are not IStyleUiRemoteView are skipped; if there are none, WhenAll
            // completes at once.
            return Task.WhenAll(views.OfType<IStyleUiRemoteView>().Select(v => v.AwaitStyleAppliedAsync()));
        }

        private static RewardModel GetRewardByIndex(int index,
            ChooseYourRewardSelectModel selectModel,
            int chosenRewardIndex,
            Dictionary<int, int> revealedRewardsPositions,
            Queue<int> hiddenRewardsIds)
        {
            if (index == chosenRewardIndex)
            {
                return selectModel.ChosenReward;
            }

            // revealedRewardsPositions maps a position to an option id. An unrevealed position
            // takes the next hidden id, and Dequeue throws on an empty queue, so the queue needs
            // one id for each such position.
            var optionId = revealedRewardsPositions.ContainsKey(index) ? revealedRewardsPositions[index] : hiddenRewardsIds.Dequeue();
            // First throws when no unchosen reward has that option id.
            return selectModel.UnchosenRewards.First(r => r.Options.ChooseYourRewardChoice.SetOptionId == optionId);
        }

        private Task<IOperationResult<IChooseYourRewardPopupView>> CreatePopupAsync(string skinPath, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IChooseYourRewardPopupView>(_pathResolver.GetPopupPath(skinPath), DownloadSettings.Default, token).AsInterfaceAsync<IChooseYourRewardPopupView>();
        }

        private Task<IOperationResult<IRewardWrapperView>> CreateRewardWrapperViewAsync(string skinPath, int hiddenRewardSkinId, CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<IRewardWrapperView>(_pathResolver.GetRewardWrapperPath(skinPath, hiddenRewardSkinId), DownloadSettings.Default, token).AsInterfaceAsync<IRewardWrapperView>();
        }

        private void ReportNotCreatedRewards(IEnumerable<RewardModel> notCreatedRewards)
        {
            // The reward types of views that were not created are joined with commas into the
            // error message.
            var rewardTypesString = string.Join(",", notCreatedRewards.Select(r => r.Type));
            _errorHandler.Handle(new ReportableError(Errors.ChooseYourRewardCreateResourcesError, $"Can't create reward views for types = {string.Join(",", rewardTypesString)}"));
        }
    }
}
