/*
 * Binds one saga level card's view model to its view in two passes, chosen by the tag the base
 * presenter passes in: tag 0 wires the click handler and fills the card's fields, and tag 1 works
 * through the model's queued execution requests. Setup runs the rewards setup and the postcard
 * load concurrently and finishes when both are done. Requests are awaited in list order, and each
 * is marked complete only after its view work ends. The theme id of the postcard last attached is
 * kept across calls so an unchanged theme is not rebuilt, and ClearData removes the tag 0 click
 * subscription before delegating to the base.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.UI.ModelView;
using BB.Features.HiddenObjects.Common.Models;
using BB.Features.HiddenObjects.Common.Resources;
using BB.Features.HiddenObjects.Minigame.Saga.Common.ExecutionRequests;
using BB.Features.Rewards.Command;
using BB.Features.HiddenObjects.Minigame.Saga.Views;
using Core.Utils;

namespace BB.Features.HiddenObjects.Minigame.Saga.Common
{
    class HiddenObjectsCardPresenter : DataViewAsyncPresenterBase<IHiddenObjectsCardView, SagaCardViewModel>
    {
        private readonly IHiddenObjectsViewFactory _hiddenObjectsViewFactory;
        private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

        /// <summary>
        /// Theme id of the postcard currently attached, or null when none is attached or a load has
        /// not finished; null forces UpdatePostcardViewAsync to reload even when the theme id is
        /// unchanged.
        /// </summary>
        private int? _setPostcardThemeId;

        public HiddenObjectsCardPresenter(IHiddenObjectsCardView view, IHiddenObjectsViewFactory hiddenObjectsViewFactory, ISetupRewardsComponentCommand setupRewardsComponentCommand) : base(view)
        {
            _hiddenObjectsViewFactory = hiddenObjectsViewFactory;
            _setupRewardsComponentCommand = setupRewardsComponentCommand;
        }

        /// <summary>
        /// The tag values here must match the tags the base presenter uses; any other tag throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        protected override Task SetDataAsync(SagaCardViewModel currentModel, SagaCardViewModel previousModel, int tag, CancellationToken token)
        {
            const int setupViewTag = 0;
            const int processRequestsTag = 1;

            switch (tag)
            {
                case setupViewTag: return SetupViewAsync(currentModel, previousModel, token);
                case processRequestsTag: return ProcessRequestsAsync(currentModel.Requests, token);
                default: throw new ArgumentOutOfRangeException(nameof(tag), tag, null);
            }
        }

        protected override void ClearData(SagaCardViewModel previousModel, int tag)
        {
            const int setupViewTag = 0;

            switch (tag)
            {
                // Only tag 0 subscribes, so only tag 0 unsubscribes; without this a view rebound
                // to a new model would still call the old model's DoClick.
                case setupViewTag: View.Clicked -= previousModel.DoClick;
                    break;
            }

            base.ClearData(previousModel, tag);
        }

        private Task SetupViewAsync(SagaCardViewModel currentModel, SagaCardViewModel previousModel, CancellationToken token)
        {
            // Paired with the removal in ClearData for the same tag.
            View.Clicked += currentModel.DoClick;
            View.SetTitle(currentModel.Title);
            View.SetStatus(currentModel.Status);
            View.SetDifficulty(currentModel.Difficulty, currentModel.IsExclusive);
            View.SetItemsCount(currentModel.ItemCount);
            View.SetPrice(currentModel.Price, currentModel.IsSale);
            // The buy button is hidden only when the level is completed.
            View.SetBuyButtonVisibility(currentModel.Status != LevelStatus.Completed);

            // On the first bind previousModel is null, so the previous theme is null and never
            // equals the current theme, which forces a postcard load.
            return Task.WhenAll(SetupRewardsAsync(currentModel.RewardViews, currentModel.Status, token),
                                UpdatePostcardViewAsync(currentModel.ThemeId, previousModel?.ThemeId, token));
        }

        /// <summary>
        /// An unrecognised request type throws, and any requests after it in the list are not
        /// processed.
        /// </summary>
        private async Task ProcessRequestsAsync(IReadOnlyList<ExecutionRequestBase> requests, CancellationToken token)
        {
            foreach (var request in requests)
            {
                switch (request)
                {
                    case HiddenObjectsChangeLevelStatusRequest changeLevelStatusRequest:
                    {
                        // Visibility changes immediately, before the status animation is awaited.
                        View.SetBuyButtonVisibility(changeLevelStatusRequest.PendingStatus != LevelStatus.Completed);
                        await View.SetStatusAsync(changeLevelStatusRequest.PendingStatus);
                        changeLevelStatusRequest.Complete();
                        break;
                    }
                    case HiddenObjectsShowLevelAnimationRequest showLevelAnimationRequest:
                    {
                        await View.AnimateLevelAsync(showLevelAnimationRequest.IsLevelEntering);
                        showLevelAnimationRequest.Complete();
                        break;
                    }
                    case HiddenObjectsShowNoBalanceTooltipRequest tooltipRequest:
                    {
                        await View.NoBalanceTooltipComponent.ShowAsync(token);
                        tooltipRequest.Complete();
                        break;
                    }
                    case HiddenObjectsUpdateViewRequest updateViewRequest:
                    {
                        await UpdateViewAsync(updateViewRequest.CurrentViewModel, updateViewRequest.NewCardDataModel, token);
                        updateViewRequest.Complete();
                        break;
                    }
                    case HiddenObjectsGetViewRequest getViewRequest:
                    {
                        // This request does no view work; it only hands the view back through
                        // Complete.
                        getViewRequest.Complete(View);
                        break;
                    }
                    case HiddenObjectsPriceBlinkRequest priceBlinkRequest:
                    {
                        await View.BlinkPriceAsync(priceBlinkRequest.IsSale);
                        priceBlinkRequest.Complete();
                        break;
                    }
                    default: throw new ArgumentOutOfRangeException(nameof(request), request, null);
                }
            }
        }

        /// <summary>
        /// Refreshes the fields from a new data model without touching the click subscription or
        /// the postcard. Only a switch from not on sale to on sale animates the price, e.g. old
        /// price 100 and not on sale with new price 80 on sale calls ReducePriceAsync(100, 80);
        /// every other combination sets the price directly.
        /// </summary>
        private Task UpdateViewAsync(SagaCardViewModel oldViewModel, LevelCardModel newDataModel, CancellationToken token)
        {
            var tasks = new List<Task>();

            View.SetTitle(newDataModel.Title);
            View.SetDifficulty(newDataModel.Difficulty, newDataModel.IsExclusive);
            View.SetItemsCount(newDataModel.ItemCount);

            if (!oldViewModel.IsSale && newDataModel.IsSale)
                tasks.Add(View.ReducePriceAsync(oldViewModel.Price, newDataModel.Price, token));
            else
                View.SetPrice(newDataModel.Price, newDataModel.IsSale);

            tasks.Add(SetupRewardsAsync(newDataModel.RewardViews, newDataModel.Status, token));

            return Task.WhenAll(tasks);
        }

        private Task SetupRewardsAsync(IReadOnlyList<Models.Rewards.RewardModel> rewardModels, LevelStatus status, CancellationToken token)
        {
            // Completed levels show no rewards, matching the hidden buy button.
            if (status == LevelStatus.Completed)
            {
                View.RewardsComponent.Hide(false);
                return Task.CompletedTask;
            }

            // Otherwise the rewards command is given the component and the reward models.
            return _setupRewardsComponentCommand.ExecuteOrHideAsync(View.RewardsComponent, rewardModels, token);
        }

        private async Task UpdatePostcardViewAsync(int themeId, int? previousThemeId, CancellationToken token)
        {
            // Skips the reload only when the theme is unchanged and a postcard was actually
            // attached, e.g. previous 3, current 3 and field 3 returns, but with the field null
            // the load runs again.
            if (themeId == previousThemeId && _setPostcardThemeId != null)
                return;

            // Clearing the view and the field before the await means a failed or cancelled load
            // leaves the card with no postcard and a null field, so the next call retries.
            View.ClearPostcardView();
            _setPostcardThemeId = null;

            var createViewResult = await _hiddenObjectsViewFactory.CreatePostcardViewAsync(themeId, token);
            // If the result is not completed, nothing is attached and the field stays null.
            if (createViewResult.IsCompleted)
            {
                var postcardView = createViewResult.Result;

                // A postcard created after cancellation is disposed instead of being attached.
                if (token.IsCancellationRequested)
                {
                    postcardView.Dispose();
                    return;
                }
                
                _setPostcardThemeId = themeId;
                View.SetPostcardView(postcardView);
            }
        }
    }
}
