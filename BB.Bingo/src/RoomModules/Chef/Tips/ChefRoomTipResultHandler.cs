/*
 * Acts on the result a room chef tip closes with. Dish and garden results open the matching chef
 * screen with the tip-click source. A collect-mission-rewards result requests the rewards under a
 * spinner overlay and then shows each tip the collection returns, one at a time. Any other result,
 * including a plain close, ends at once with a completed task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.External.Tips.Infrastructure;
using BB.Features.Chef.External.Tips.Infrastructure.Results;
using BB.Features.Chef.Infrastructure.Communication;
using BB.Features.Chef.Popup;
using BB.Features.Chef.Popup.Common;
using Monosyne.Scene.V3;
using Core;

namespace BB.Bingo.RoomModules.Chef.Tips
{
	internal class ChefRoomTipResultHandler : IChefTipResultHandler
	{
		private readonly IOpenChefCommand _openChefCommand;
		private readonly IOverlayFactory _overlayFactory;
		private readonly IRequestChefCollectMissionRewardsCommand _collectMissionRewardsCommand;
		private readonly IShowChefTipCommand _showTipCommand;

		public ChefRoomTipResultHandler(IOpenChefCommand openChefCommand, IOverlayFactory overlayFactory, IRequestChefCollectMissionRewardsCommand collectMissionRewardsCommand,
			IShowChefTipCommand showTipCommand)
		{
			_openChefCommand = openChefCommand;
			_overlayFactory = overlayFactory;
			_collectMissionRewardsCommand = collectMissionRewardsCommand;
			_showTipCommand = showTipCommand;
		}
		
		public Task HandleAsync(ControllerBase controller, ContainerNode canvas, ChefTipControllerResultBase result, CancellationToken token)
		{
			// Cases match on the runtime type of the result; a null result also falls through to
			// the default case.
			switch (result)
			{
				case ChefTipControllerOpenDishResult openDishResult:
				{
					var action = new ChefLinkAction(ChefLink.DishScreen, openDishResult.ChefId, openDishResult.DishId);
					return _openChefCommand.ExecuteAsync(controller, action, ChefOpenSource.TipClick);
				}
				case ChefTipControllerOpenGardenResult openGardenResult:
				{
					var action = new ChefLinkAction(ChefLink.GardenScreen, openGardenResult.ChefId);
					return _openChefCommand.ExecuteAsync(controller, action, ChefOpenSource.TipClick);
				}
				case ChefTipControllerCollectMissionRewardsResult collectRewardsResult:
				{
					return CollectMissionRewardsAsync(controller, canvas, collectRewardsResult.ChefId, token);
				}
				default:
				{
					return Task.CompletedTask;
				}
			}
		}

		/// <summary>
		/// Runs the reward request and then the follow-up tips in sequence, stopping early on
		/// cancellation.
		/// </summary>
		private async Task CollectMissionRewardsAsync(ControllerBase controller, ContainerNode canvas, int chefId, CancellationToken token)
		{
			// The child view context scopes the overlay and the request and is disposed when the
			// method returns.
			using (var childViewContext = controller.ViewContext.CreateChild())
			{
				IOperationResult<ChefCollectMissionRewardsResult> result;
				// The spinner is shown only while the request runs; it is disposed before any
				// follow-up tip appears.
				using (_overlayFactory.Show(childViewContext, OverlaySettings.SpinnerOverlay))
				{
					result = await _collectMissionRewardsCommand.ExecuteAsync(chefId, ChefCollectMissionRewardsSource.TipInRoom, controller, childViewContext, canvas, token);
				}

				// Exits before reading result.Result if either the token or the command reports
				// cancellation.
				if (token.IsCancellationRequested || result.IsCancelled)
				{
					return;
				}

				var tips = result.Result.Tips;
				// Each tip is awaited before the next one starts, and the token is checked after
				// each, so cancellation stops the chain between tips.
				foreach (var tip in tips)
				{
					await _showTipCommand.ExecuteAsync(controller, canvas, tip, token);
					if (token.IsCancellationRequested)
					{
						return;
					}
				}
			}
		}
	}
}
