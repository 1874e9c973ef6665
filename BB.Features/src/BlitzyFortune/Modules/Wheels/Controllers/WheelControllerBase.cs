/*
 * Drives one wheel spin from start to finish; a subclass supplies the wheel models, the start and
 * stop animations, the post-spin highlighting and the summary banner controller. ProcessSpin shows
 * an invisible overlay and requests the spin while the start animation plays. It then plays the
 * stop animation, celebrates a black-white win if there is one, runs the summary banner controller
 * and finally calls FinishSpinProcessingAsync. After each awaited step it checks that the
 * controller is still alive and stops early if not.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.BlitzyFortune.Common;
using BB.Features.BlitzyFortune.Communication;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Views;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wheels;
using BB.Features.BlitzyFortune.Views.Animations;
using BB.MonosyneExt.Utils;
using Core;
using JetBrains.Annotations;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using BB.Features.BlitzyFortune.Modules.Wheels.Views.Wedges;
using BB.Features.Utils;
using Monosyne;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Controllers
{
	internal class WheelControllerParameters
	{
		public readonly ContainerNode WheelPlaceholder;
		public readonly ContainerNode SummaryBannerPlaceholder;

		public WheelControllerParameters(ContainerNode wheelPlaceholder, ContainerNode summaryBannerPlaceholder)
		{
			WheelPlaceholder = wheelPlaceholder;
			SummaryBannerPlaceholder = summaryBannerPlaceholder;
		}
	}

	internal abstract class WheelControllerBase<T> : ControllerBase where T : ISpinnableWheelView
	{
		/// <summary>
		/// Passed to the empty interval action that runs in parallel with the wheel celebration,
		/// padding the wait before the summary banner after a black-white win.
		/// </summary>
		private const int SummaryBannerDelayWhenBlackwhiteWedgeIsWonMs = 1500;

		private readonly BlitzyFortuneEventAggregator _eventAggregator;
		protected readonly IOverlayFactory OverlayFactory;
		protected readonly IBlitzyFortuneCommunicationService CommunicationService;
		protected readonly IBlitzyFortuneAnimator BlitzyFortuneAnimator;
		protected readonly ICreateControllerCommand CreateControllerCommand;

		protected T WheelView;

		protected abstract WheelModel[] GetWheelsModels();
		protected abstract Task PlayStartSpinAnimationsAsync();
		protected abstract Task PlayStopSpinAnimationsAsync([NotNull] SpinResultModel model);
		protected abstract Task<IOperationResult<ControllerWithResultBase<Unit>>> CreateSummaryBannerControllerAsync(WonWedgeModel[] wonWedges, [NotNull] IViewContext viewContext);
		protected abstract IDisposable GetHighlightingAfterWheelSpin(BlackwhiteWonWedgesCombination combination);

		protected WheelControllerBase(IOverlayFactory overlayFactory,
			IBlitzyFortuneCommunicationService communicationService,
			ICreateControllerCommand createControllerCommand,
			IBlitzyFortuneAnimator blitzyFortuneAnimator,
			BlitzyFortuneEventAggregator eventAggregator)
			: base()
		{
			OverlayFactory = overlayFactory;
			CommunicationService = communicationService;
			_eventAggregator = eventAggregator;
			BlitzyFortuneAnimator = blitzyFortuneAnimator;
			CreateControllerCommand = createControllerCommand;
		}

		/// <summary>
		/// Hook that runs last, and only if the controller is still alive after the banner; by
		/// default it does nothing.
		/// </summary>
		protected virtual Task FinishSpinProcessingAsync()
		{
			return Task.CompletedTask;
		}

		/// <summary>
		/// Because this method is async void, callers cannot await it, and a cancelled spin just
		/// ends it. The invisible overlay and the child view context stay alive until all
		/// processing ends, including the banner.
		/// </summary>
		protected async void ProcessSpin()
		{
			using (OverlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
			{
				using (IViewContext childContext = ViewContext.CreateChild())
				{
					IOperationResult<SpinResultModel> spinResultOperation = await GetSpinResultModelAsync(childContext);
					if (spinResultOperation.IsCancelled)
					{
						return;
					}

					await ProcessValidSpinResultAsync(spinResultOperation.Result, childContext);
				}
			}
		}

		private async Task<IOperationResult<SpinResultModel>> GetSpinResultModelAsync(IViewContext childContext)
		{
			// The spin request starts before the start animation, and both then run together, so
			// the wait lasts as long as the slower of the two. For example, a 2 s animation and a
			// 0.5 s reply make this step take 2 s.
			Task<IOperationResult<SpinResultModel>> spinOperationTask =
				CommunicationService.SpinWheelsAsync(GetWheelsModels(), childContext, StopToken);

			await Task.WhenAll(
				PlayStartSpinAnimationsAsync(),
				spinOperationTask);

			// If the controller died during the wait, an empty result is returned in place of the
			// server reply.
			return IsControllerAlive ? spinOperationTask.Result : new OperationResult<SpinResultModel>();
		}

		private async Task ProcessValidSpinResultAsync(SpinResultModel model, IViewContext viewContext)
		{
			await PlayStopSpinAnimationsAsync(model);
			if (IsControllerDead)
			{
				return;
			}

			// The highlighting lasts through the celebration and the summary banner and is
			// disposed before FinishSpinProcessingAsync runs.
			using (GetHighlightingAfterWheelSpin(model.BlackwhiteWonWedgesCombination))
			{
				// None skips the celebration and goes straight to the banner.
				if (model.BlackwhiteWonWedgesCombination != BlackwhiteWonWedgesCombination.None)
				{
					await HandleBlackwhiteWedgeWonAsync(model.BlackwhiteWonWedgesCombination);
					if (IsControllerDead)
					{
						return;
					}

				}

				await ShowSummaryBannerAsync(model, viewContext);
			}

			if (IsControllerDead)
			{
				return;
			}

			await FinishSpinProcessingAsync();
		}

		private async Task ShowSummaryBannerAsync(SpinResultModel spinResultModel, IViewContext childContext)
		{
			IOperationResult<ControllerWithResultBase<Unit>> operation =
				await CreateSummaryBannerControllerAsync(spinResultModel.WonWedges, childContext);

			// Only a completed operation yields a controller. That controller is disposed after it
			// has been added and removed, or right away if this controller has died.
			if (operation.IsCompleted)
			{
				using (ControllerWithResultBase<Unit> summaryBannerController = operation.Result)
				{
					if (IsControllerAlive)
					{
						await CreateControllerCommand.AddAndRemoveControllerAsync(
							thisController: this,
							controller: summaryBannerController,
							cancellationToken: StopToken);
					}
				}
			}
		}

		private Task HandleBlackwhiteWedgeWonAsync(BlackwhiteWonWedgesCombination combination)
		{
			var celebrationAnimationAction = new Monosyne.Actions.Parallel(
				WheelView.GetStartCelebrationAnimationAction(combination),
				new EmptyIntervalAction(SummaryBannerDelayWhenBlackwhiteWedgeIsWonMs));

			// blackwhite won animation event must occur when the animation action is created
			// not when it is completed, because animations that subsribed this event need to
			// initialize/create/build some animations that will be included into celebration animation
			_eventAggregator.BlackwhiteWedgeIsWon.Raise(combination);

			// celebration animations also consist of animations producted by the `_eventAggregator.BlackwhiteWedgeIsWon` event
			// so we need to include those animatios into overall normal waiting animation alltogether. So let's wait a little bit
			// before creating and running notmal wait animation for wheel
			BlitzyFortuneAnimator.RegisterBlackwhiteWedgeCelebrationAnimation(celebrationAnimationAction);

			// The animator launches the registered celebration on the wheel content's frame pulse
			// with StopToken; the caller awaits this task before showing the banner.
			return BlitzyFortuneAnimator.LaunchBlackwhiteWedgeCelebrationAnimationAsync(WheelView.Content.GetFramePulse(), StopToken);
		}
	}
}
