/*
 * Shows the chef start cooking popup when a set of rewards includes one flagged as first dish
 * ready to cook. ExecuteAsync searches the top-level rewards and one level of nested rewards for
 * that flag, and returns an empty result at once if nothing matches. On a match, it loads the
 * popup for the reward's chef, sets it to info or go-to-lobby mode, shows it, then disposes it. It
 * reports the player's choice to analytics and turns the outcome into a result. A failed load or a
 * failed show yields an empty OperationResult.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Infrastructure.Analytics;
using BB.Features.Models.Rewards;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UI.ShowingBehavior;
using Core;

namespace BB.Features.Chef.External.Announcements.StartCooking
{
	internal class ShowChefStartCookingPopupCommand : IShowChefStartCookingPopupCommand
	{
		private readonly IChefResourcesPathResolver _resourcesPathResolver;
		private readonly ICreateResourceCommand _createResourceCommand;
		private readonly IShowPopupCommand _showPopupCommand;
		private readonly IChefAnalytics _analytics;

		public ShowChefStartCookingPopupCommand(IChefResourcesPathResolver resourcesPathResolver, ICreateResourceCommand createResourceCommand, IShowPopupCommand showPopupCommand, IChefAnalytics analytics)
		{
			_resourcesPathResolver = resourcesPathResolver;
			_createResourceCommand = createResourceCommand;
			_showPopupCommand = showPopupCommand;
			_analytics = analytics;
		}

		public Task<OperationResult<ChefStartCookingCommandResult>> ExecuteAsync(IEnumerable<RewardModel> rewards, ChefStartCookingPopupMode mode, IViewContext viewContext, CancellationToken cancellationToken)
		{
			if (!TryGetFirstDishReadyToCookReward(rewards, out var reward))
			{
				// An empty OperationResult means no popup was shown; it is returned as an already
				// completed task.
				return Task.FromResult(new OperationResult<ChefStartCookingCommandResult>());
			}

			return ShowStartCookingPopupAsync(reward, mode, viewContext, cancellationToken);
		}

		private static bool IsFirstDishReadyToCookReward(RewardModel reward)
		{
			// A null Options never matches the property pattern, so such rewards are skipped.
			return reward.Options is { FirstDishReadyToCook: true };
		}

		/// <summary>
		/// The search is one level deep: each reward is checked, then its direct sub-rewards,
		/// before moving on to the next top-level reward. The first match in that order wins.
		/// </summary>
		private static bool TryGetFirstDishReadyToCookReward(IEnumerable<RewardModel> rewards, out RewardModel firstDishReadyToCookReward)
		{
			foreach (var reward in rewards)
			{
				if (IsFirstDishReadyToCookReward(reward))
				{
					firstDishReadyToCookReward = reward;
					return true;
				}
				if (reward.Options?.Rewards != null)
				{
					foreach (var subReward in reward.Options.Rewards)
					{
						if (IsFirstDishReadyToCookReward(subReward))
						{
							firstDishReadyToCookReward = subReward;
							return true;
						}
					}
				}
			}

			firstDishReadyToCookReward = null;
			return false;
		}

		private async Task<OperationResult<ChefStartCookingCommandResult>> ShowStartCookingPopupAsync(RewardModel reward, ChefStartCookingPopupMode mode, IViewContext viewContext, CancellationToken token)
		{
			// The chef id drives both the resource path and the analytics calls made after the
			// popup closes.
			var chefId = reward.Options.ChefId;

			var path = _resourcesPathResolver.GetStartCookingPopupPath(reward.Options.ChefId);
			var createResult = await _createResourceCommand.ExecuteAsync<IChefStartCookingPopup>(path, DownloadSettings.Default, token);
			if (createResult.IsCompleted)
			{
				var popup = createResult.Result;
				// The mode is applied before the popup is shown. Only Info and GoToLobby are
				// handled; any other value throws ArgumentOutOfRangeException.
				switch (mode)
				{
					case ChefStartCookingPopupMode.Info:
						popup.AsInfo();
						break;
					case ChefStartCookingPopupMode.GoToLobby:
						popup.AsGoToLobby();
						break;
					default:
						throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
				}
				// The using block disposes the popup after showing, whether or not the show
				// completes.
				using (popup)
				{
					var showPopupOperation = await _showPopupCommand.ShowPopupAsync(popup, viewContext, token);

					if (showPopupOperation.IsCompleted)
					{
						return new OperationResult<ChefStartCookingCommandResult>(HandleStartCookingResult(chefId, mode, showPopupOperation.Result));
					}
				}
			}

			return new OperationResult<ChefStartCookingCommandResult>();
		}

		/// <summary>
		/// A true result means a confirming button press and is logged per mode, while false is
		/// logged as a close. Only a confirmed GoToLobby yields GoToLobby; for example, a confirmed
		/// Info gives None.
		/// </summary>
		private ChefStartCookingCommandResult HandleStartCookingResult(int chefId, ChefStartCookingPopupMode mode, bool result)
		{
			if (result)
			{
				switch (mode)
				{
					case ChefStartCookingPopupMode.Info:
						_analytics.SendFirstDishPopupOkClicked(chefId);
						break;
					case ChefStartCookingPopupMode.GoToLobby:
						_analytics.SendFirstDishPopupGoToLobbyClicked(chefId);
						break;
				}
			}
			else
			{
				_analytics.SendFirstDishPopupCloseClicked(chefId);
			}

			return result && mode == ChefStartCookingPopupMode.GoToLobby
				? ChefStartCookingCommandResult.GoToLobby : ChefStartCookingCommandResult.None;
		}
	}
}
