/*
 * Runs one choose-your-reward popup from start to finish. The controller asks the view factory for
 * the popup and fills in the rewards that are already known. It shows the popup through the show
 * command and waits for the first reward click. It then sends the choice to the communication
 * service, puts the returned reward views into the popup, plays the select animations and hands
 * the processed reward ids to the rewards handler. The `_popup` field and the click completion
 * source are shared between these steps and the view's click event, and the code checks
 * `IsControllerDead` after each await so a stopped controller leaves the flow early.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.ChooseYourReward.Common;
using BB.Features.ChooseYourReward.Common.Communication;
using BB.Features.ChooseYourReward.Popup.View;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Views.Components;
using BB.Utils;
using Core.Utils;
using BB.Commands;
using Monosyne;

namespace BB.Features.ChooseYourReward.Popup
{
    /// <summary>
    /// The result carries no data (`Unit`); `Complete` is reached both when the flow finishes and
    /// when it is cut short.
    /// </summary>
    internal class ChooseYourRewardPopupController : ControllerWithResultBase<Unit>
    {
        private readonly ChooseYourRewardOptionsModel _model;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IChooseYourRewardCommunicationService _communicationService;
        private readonly IChooseYourRewardViewFactory _viewFactory;
        private readonly IRewardsHandler _rewardsHandler;

        /// <summary>
        /// Resolved with the index of the first clicked slot; `WaitForClickAsync` awaits it.
        /// </summary>
        private readonly TaskCompletionSource<int> _clickOnRewardTsc;

        /// <summary>
        /// Null until the factory finishes, which is why `OnStop` checks it before unsubscribing
        /// and disposing.
        /// </summary>
        private IChooseYourRewardPopupView? _popup;

        // ReSharper disable once TooManyDependencies
        public ChooseYourRewardPopupController(
            ChooseYourRewardOptionsModel model,
            IShowPopupCommand showPopupCommand,
            IChooseYourRewardCommunicationService communicationService,
            IChooseYourRewardViewFactory viewFactory,
            IRewardsHandler rewardsHandler)
        {
            _model = model;
            _showPopupCommand = showPopupCommand;
            _communicationService = communicationService;
            _viewFactory = viewFactory;
            _rewardsHandler = rewardsHandler;

            _clickOnRewardTsc = new TaskCompletionSource<int>();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        { }

        protected override async void OnStart()
        {
            var createPopupOperation = await _viewFactory.CreatePopupAsync(_model, StopToken);
            // If creation did not complete or the controller stopped meanwhile, the whole flow is
            // skipped, but `Complete` below still runs.
            if (createPopupOperation.IsCompleted && IsControllerAlive)
            {
                _popup = createPopupOperation.Result;
                _popup.RewardClicked += OnRewardClicked;

                // Not awaited, so the known reward views may arrive after the popup starts
                // showing; the view waits for them through its own completion source.
                CreateAndSetRevealableRewardViews(_model.RevealableRewards);

                // The child context lives until `OnStart` returns, so it covers the whole popup
                // flow.
                using var childViewContext = ViewContext.CreateChild();
                await ShowPopupFlowAsync(childViewContext);
            }
            
            Complete(Unit.Nothing);
        }

        private void OnRewardClicked(int chosenOptionIndex)
        {
            // `TrySetResult` ignores every click after the first, so later clicks cannot change
            // the choice.
            _clickOnRewardTsc.TrySetResult(chosenOptionIndex);
        }

        protected override void OnStop()
        {
            if (_popup != null)
            {
                // Unsubscribe before disposing so no click reaches the controller from a disposed
                // view.
                _popup.RewardClicked -= OnRewardClicked;
                _popup.Dispose();
            }
        }

        protected override void OnDispose()
        {}

        private async Task ShowPopupFlowAsync(IViewContext viewContext)
        {
            // Started but not awaited yet, so waiting for a click can run while the popup is
            // shown; it is awaited at the very end.
            var showPopupTask = _showPopupCommand.ShowPopupAsync(
                _popup!,
                viewContext,
                StopToken,
                new ChooseYourRewardGenericShowingBehavior(() => _popup.ShowAsync())
            );

            var chosenOptionIndex = await WaitForClickAsync();
            if (IsControllerDead)
                return;

            // The slot index is also a position in `SetRewards`; for example, a click on slot 1
            // sends `SetRewards[1]`'s `SetOptionId`.
            var setOptionId = _model.SetRewards[chosenOptionIndex].Options.ChooseYourRewardChoice.SetOptionId;
            var selectOperation = await _communicationService.RequestSelectAsync(_model.Uuid, setOptionId, ViewContext, StopToken);
            if (selectOperation.IsCompleted && IsControllerAlive)
            {
                // The server result is combined with the map of already revealed positions, so the
                // factory can build views for the slots that are still hidden.
                var updatedViews = await _viewFactory
                    .CreateUpdatedRewardViewsAsync(
                        selectOperation.Result,
                        chosenOptionIndex,
                        GetRevealedRewardsPositionsToIds(),
                        StopToken
                    );
                _popup.UpdateRewardViews(updatedViews, chosenOptionIndex);

                if (IsControllerDead)
                    return;

                // This also hides the popup, so reward handling happens after the popup has
                // closed.
                await ShowSelectAnimationsAsync(chosenOptionIndex).WithFastCancellationSafe(StopToken);
                if (IsControllerDead)
                    return;

                await HandleChosenRewardAsync(selectOperation.Result);
                if (IsControllerDead)
                    return;

                // Awaited last, after the hide has closed the popup, so the show command can
                // finish.
                await showPopupTask;
            }
        }

        private Task HandleChosenRewardAsync(ChooseYourRewardSelectModel selectOperationResult)
        {
            // Only the ids of the processed rewards are passed, with this controller as the owner
            // and the default requested settings.
            return _rewardsHandler.HandleAsync(
                this,
                selectOperationResult.ProcessedRewards.SelectArray(r => r.Id),
                RewardsHandlerSettings.DefaultRequested
            );
        }

        private async Task ShowSelectAnimationsAsync(int chosenOptionIndex)
        {
            // A slot that was not in the known rewards must be revealed when chosen; with known
            // keys {0,2}, a click on 1 gives true and a click on 2 gives false.
            var isNeedToReveal = !_model.RevealableRewards.ContainsKey(chosenOptionIndex);
            await _popup.ShowSelectAnimationAsync(chosenOptionIndex, isNeedToReveal);
            await _popup.HideAsync();
        }

        private Task<int> WaitForClickAsync()
        {
            return _clickOnRewardTsc.Task.WithFastCancellationSafe(StopToken);
        }

        private async void CreateAndSetRevealableRewardViews(
            Dictionary<int, RewardModel> revealableRewards)
        {
            // Creates all views in parallel; failed or cancelled creations are dropped by the
            // `IsCompleted` filter, so the dictionary may have fewer entries than the input.
            var revealableRewardsViewsTasks = revealableRewards
                .Select(r => _viewFactory.CreateRewardViewAsync(r.Key, r.Value, StopToken));
            var revealableRewardsViews = (await Task.WhenAll(revealableRewardsViewsTasks))
                .Where(o => o.IsCompleted)
                .Select(o => o.Result)
                .ToDictionary(kv => kv.Item1, kv => kv.Item2);
            // This also completes the view's setup source, which lets the view's opening reveal go
            // on.
            _popup.SetRevealableRewardViews(revealableRewardsViews);
        }

        private Dictionary<int, int> GetRevealedRewardsPositionsToIds()
        {
            // Maps each known slot position to its set option id, for example {0: idA, 2: idB}.
            return _model.RevealableRewards.ToDictionary(kv => kv.Key, kv => kv.Value.Options.ChooseYourRewardChoice.SetOptionId);
        }
    }
}
