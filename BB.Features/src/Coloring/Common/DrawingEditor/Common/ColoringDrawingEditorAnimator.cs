/*
 * Presents won mission rewards one after another as modals inside the drawing editor popup. For
 * each reward, a wrapper view and a reward view are created together, and the wrapper receives the
 * view and a simple description text. The wrapper is then added as a modal and shown, then hidden.
 * The next reward starts as soon as the current one has been shown, so an earlier reward's hide
 * can overlap a later reward's show. The public method waits for all hides at the end.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Utils;
using BB.Assets;
using BB.Features.Coloring.Common.DrawingEditor.Views;
using BB.Features.Coloring.Common.Resources;
using BB.Features.Models;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.UnitOfWork;
using BB.Utils;
using Monosyne;


namespace BB.Features.Coloring.Common.DrawingEditor.Common
{
    internal class ColoringDrawingEditorAnimator : IColoringDrawingEditorAnimator
    {
        private readonly IColoringViewFactory _coloringViewFactory;
        private readonly IColoringDataContext _coloringDataContext;
        private readonly IRewardViewFactory _rewardViewFactory;
        private readonly IRewardDescriptionTextCreator _rewardDescriptionTextCreator;

        public ColoringDrawingEditorAnimator(IColoringViewFactory coloringViewFactory,
            IColoringDataContext coloringDataContext,
            IRewardViewFactory rewardViewFactory,
            IRewardDescriptionTextCreator rewardDescriptionTextCreator)
        {
            _coloringViewFactory = coloringViewFactory;
            _coloringDataContext = coloringDataContext;
            _rewardViewFactory = rewardViewFactory;
            _rewardDescriptionTextCreator = rewardDescriptionTextCreator;
        }

        /// <summary>
        /// An empty array skips the loop and completes at once, because the list passed to WhenAll
        /// is empty.
        /// </summary>
        public async Task AnimateMissionRewardsAsync(IColoringDrawingEditorPopupView drawingEditorPopupView, RewardModel[] rewardViewModels, 
            System.Threading.CancellationToken cancellationToken)
        {
            var processRewardTasks = new List<Task>();

            foreach (var rewardViewModel in rewardViewModels)
            {
                // The await returns once this reward has been shown, or once its processing has
                // ended early. The task it yields covers the rest of that processing, including
                // the hide and disposal.
                var processRewardTask = await AnimateRewardAsync(drawingEditorPopupView, rewardViewModel, cancellationToken);
                processRewardTasks.Add(processRewardTask);
                
                // Returning here skips waiting on the hide tasks already collected; those keep
                // running on their own.
                if (cancellationToken.IsCancellationRequested)
                {
                    return;
                }
            }
            
            await Task.WhenAll(processRewardTasks);
        }

        /// <summary>
        /// The outer task completes when the next reward may begin, and the inner task completes
        /// when this reward has been hidden and its views disposed.
        /// </summary>
        private async Task<Task> AnimateRewardAsync(
            IColoringDrawingEditorPopupView drawingEditorPopupView, RewardModel rewardViewModel,
            System.Threading.CancellationToken cancellationToken)
        {
            var transactionResult = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _coloringViewFactory.CreateMissionRewardWrapperViewAsync(_coloringDataContext.ThemeId, cancellationToken),
                () => 
                    _rewardViewFactory
                        .CreateAsync(rewardViewModel, cancellationToken)
                        .AsInterfaceAsync<IContentView>(), 
                cancellationToken);
            
            // A cancelled creation yields an already completed inner task, so the caller moves on
            // with nothing to show.
            if (transactionResult.IsCancelled)
            {
                return Task.CompletedTask;
            }
            
            var (rewardWrapperView, rewardView) = transactionResult.Result;
            rewardWrapperView.SetRewardView(rewardView, _rewardDescriptionTextCreator.CreateSimple(rewardViewModel, TextModes.Mermaid));
        
            // ProcessRewardAsync normally disposes the wrapper, but it will not run on this path,
            // so the wrapper is disposed here.
            if (cancellationToken.IsCancellationRequested)
            {
                rewardWrapperView.Dispose();
                return Task.CompletedTask;
            }

            // This source is completed either after ShowAsync or when ProcessRewardAsync ends,
            // whichever happens first. TrySetResult makes the second attempt a no-op.
            var readyToStartNextTcs = new TaskCompletionSource<Unit>();
            // The processing task is started without awaiting it; this method waits only for the
            // ready signal.
            var processRewardTask = ProcessRewardAsync();
            await readyToStartNextTcs.Task;
            
            return processRewardTask;

            async Task ProcessRewardAsync()
            {
                // The usings dispose in reverse order: the modal is removed, then the wrapper is
                // disposed, then the ready signal is set. If showing throws or is cancelled, the
                // caller is still released.
                using (new Disposable(() => readyToStartNextTcs.TrySetResult(Unit.Nothing)))
                using (rewardWrapperView)
                using (drawingEditorPopupView.AddMissionRewardsViewModal(rewardWrapperView))
                {
                    // Only these reward types are passed true for the hide, so HideAsync receives
                    // the flying flag just for them.
                    var hideWithFlying = rewardViewModel.Type.In(
                        RewardType.Credits,
                        RewardType.Powerups,
                        RewardType.BoostDaubAlert,
                        RewardType.BoostDoubleXp,
                        RewardType.BoostEliteConsumable);

                    await new Flow(cancellationToken, "ColoringDrawingEditorAnimator")
                        .WithTask(rewardWrapperView.ShowAsync)
                        .WithVoid(() => readyToStartNextTcs.TrySetResult(Unit.Nothing))
                        .WithTask(() => rewardWrapperView.HideAsync(hideWithFlying))
                        .Run();
                }
            }
        }
    }
}
