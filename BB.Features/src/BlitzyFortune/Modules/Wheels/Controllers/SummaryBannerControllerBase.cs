/*
 * Base for summary-banner controllers: it collects the rewards of the won wedges through the
 * communication service, plays a reward animation and hides the banner. A subclass must set
 * BannerView before calling CollectAndHideAsync and must supply ShowRewardsAnimationAsync.
 * AddBannerToTheTopOfViewContext lifts a banner above the view's children, and ClaimRewards claims
 * rewards by id through the rewards manager.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.BlitzyFortune.Communication;
using BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models;
using BB.Features.BlitzyFortune.Modules.Wheels.Views;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.Utils;
using BB.MonosyneExt;
using Core;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Controllers
{
	internal class SummaryBannerControllerParameters
	{
		public WonWedgeModel[] WonWedges;

		public SummaryBannerControllerParameters(WonWedgeModel[] wonWedges)
		{
			WonWedges = wonWedges;
		}
	}

	internal abstract class SummaryBannerControllerBase<T> : ControllerWithResultBase<Unit> where T : ISummaryBannerView
	{
		[NotNull]
		private readonly IBlitzyFortuneCommunicationService _communicationService;
		private readonly IRewardsManager _rewardsManager;

		[NotNull]
		protected readonly WonWedgeModel[] WonWedges;

		protected T BannerView;
		protected IDisposable BannerSwappedParentDisposable;

		protected abstract Task ShowRewardsAnimationAsync(
			[NotNull] CollectResultModel collectModel);

		protected SummaryBannerControllerBase([NotNull] SummaryBannerControllerParameters parameters,
			[NotNull] IBlitzyFortuneCommunicationService communicationService,
			[NotNull] IRewardsManager rewardsManager)
		{
			WonWedges = parameters.WonWedges;
			_communicationService = communicationService;
			_rewardsManager = rewardsManager;
		}

		protected async Task<IOperationResult<CollectResultModel>> CollectAndHideAsync()
		{
			// Banner events stay blocked for the whole collect, animation and hide sequence, until
			// this method returns.
			using (BannerView.BlockEvents())
			{
				IOperationResult<CollectResultModel> collectOperation;
				using (IViewContext childContext = ViewContext.CreateChild())
				{
					collectOperation = await _communicationService.CollectSpinRewardsAsync(WonWedges,
						childContext,
						StopToken);
				}

				// A cancelled collect or a dead controller completes the controller with
				// Unit.Nothing and returns an empty result without animating.
				if (collectOperation.IsCancelled || IsControllerDead)
				{
					Complete(Unit.Nothing);
					return new OperationResult<CollectResultModel>();
				}

				CollectResultModel collectModel = collectOperation.Result;
				await ShowRewardsAnimationAsync(collectModel);

				// The controller can die while the animation plays, so hiding is skipped in that
				// case; the collect result is returned either way.
				if (IsControllerAlive)
				{
					await BannerView.HideBannerAsync();
				}

				return collectOperation;
			}
		}

		[NotNull]
		protected IDisposable AddBannerToTheTopOfViewContext([NotNull] AbstractNode banner)
		{
			// The banner goes onto Canvas with a draw order one above the view's highest child,
			// then moves under the view with its position kept.
			Canvas.AddChild(banner);
			banner.DrawOrder = ViewContext.View.GetMaxChildDrawOrder() + 1;
			return banner.SwapParentSavingPosition(ViewContext.View);
		}

		protected void ClaimRewards(params long[] rewardIds)
		{
			var rewards = _rewardsManager.List(rewardIds).ToList();
			_rewardsManager.ClaimRewards(rewards);
		}
	}
}
