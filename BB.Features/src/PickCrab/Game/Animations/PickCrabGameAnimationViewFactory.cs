/*
 * Builds the views each reward fly animation needs. A progress reward gets a set of fly symbol
 * views. A credits or mapped power-up reward gets one multi-reward view. The per-model requests
 * are handed together to CreateAllOrDisposeAsync. When a single request is cancelled, it disposes
 * any view it did finish and returns a parameterless result instead of the view model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Features.PickCrab.Game.Resources;
using BB.Features.PickCrab.Game.Resources.Views;
using BB.Features.PowerUps.Models;
using BB.UnitOfWork;
using BB.Utils;
using Core;

namespace BB.Features.PickCrab.Game.Animations
{
	class PickCrabGameAnimationViewFactory : IPickCrabGameAnimationViewFactory
	{
		private readonly IPickCrabGameViewFactory _viewFactory;
		/// <summary>
		/// Maps power-up types to the name passed to the view factory. A power-up whose id is not a
		/// key here gets no multi-reward view.
		/// </summary>
		private readonly Dictionary<PowerUpType, string> _powerUpTypeNameMapping = new Dictionary<PowerUpType, string>
		{
			{PowerUpType.SingleDaub, "single_daub"},
			{PowerUpType.DoubleDaub, "double_daub"},
			{PowerUpType.TripleDaub, "triple_daub"},
			{PowerUpType.WildDaub, "wild_daub"},
			{PowerUpType.InstantWin, "instant_win"},
			{PowerUpType.SuperCharger, "super_charger"}
		};

		public PickCrabGameAnimationViewFactory(IPickCrabGameViewFactory viewFactory)
		{
			_viewFactory = viewFactory;
		}

		public Task<IOperationResult<PickCrabGameRewardsAnimationViewModel[]>> CreateGameRewardsViewModelsAsync(
			string themeName, PickCrabGameRewardsAnimationViewModel[] viewModels,
			int progressSymbolsViewsCount, CancellationToken token
		)
		{
			// Each per-model task is wrapped as a function, and all of them go to
			// CreateAllOrDisposeAsync with the same token.
			return TransactionsFacade.CreateAllOrDisposeAsync(token,
					TransactionFacadeHelper.WrapTasksWithFunc(viewModels.SelectArray(m =>
						CreateGameRewardsViewModelAsync(themeName, m, progressSymbolsViewsCount, token))))
				.AsInterfaceAsync();
		}

		private async Task<IOperationResult<PickCrabGameRewardsAnimationViewModel>> CreateGameRewardsViewModelAsync(
			string themeName, PickCrabGameRewardsAnimationViewModel viewModel,
			int progressSymbolsViewsCount, CancellationToken token
		)
		{
			// Progress rewards fly as several symbol views, with the count taken from the caller.
			// Every other reward type uses a single multi-reward view.
			if (viewModel.Reward.Type == RewardType.PickCrabProgress)
			{
				var symbolsViewResult =
					await CreateFlyProgressSymbolViewAsync(themeName, viewModel.Reward, progressSymbolsViewsCount, token);
				// Checked after the await. If the token fired or the result was cancelled, a
				// completed result is disposed so its views are not left alive, and a
				// parameterless result replaces the view model.
				if (token.IsCancellationRequested || symbolsViewResult.IsCancelled)
				{
					symbolsViewResult.DisposeIfCompleted();
					return new OperationResult<PickCrabGameRewardsAnimationViewModel>();
				}

				viewModel.ProgressSymbolViews = symbolsViewResult.Result;
			}
			else
			{
				var multipleRewardsViewResult = await CreateFlyMultipleRewardsViewAsync(themeName, viewModel.Reward, token);
				if (token.IsCancellationRequested || multipleRewardsViewResult.IsCancelled)
				{
					multipleRewardsViewResult.DisposeIfCompleted();
					return new OperationResult<PickCrabGameRewardsAnimationViewModel>();
				}

				viewModel.MultipleRewardsView = multipleRewardsViewResult.Result;
			}

			// The same view model instance is returned, now carrying its view.
			return new OperationResult<PickCrabGameRewardsAnimationViewModel>(viewModel);
		}

		private Task<IOperationResult<IPickCrabFlyMultipleRewardsView>> CreateFlyMultipleRewardsViewAsync(
			string themeName, Models.Rewards.RewardModel rewardModel, CancellationToken token
		)
		{
			if (rewardModel.Type == Models.Rewards.RewardType.Credits)
				return _viewFactory.CreateFlyMultipleCreditsViewAsync(themeName, token);
			// Any compares the integer values of the keys with ItemId before the cast and the
			// indexer are used. An ItemId that matches none of the six mapped types therefore
			// falls through instead of throwing KeyNotFoundException.
			if (rewardModel.Type == Models.Rewards.RewardType.Powerups &&
				_powerUpTypeNameMapping.Keys.Any(t => (int) t == rewardModel.ItemId))
				return _viewFactory.CreateFlyMultiplePowerupsViewAsync(
					themeName, _powerUpTypeNameMapping[(PowerUpType) rewardModel.ItemId], token);

			// Other reward types and unmapped power-ups end here with a parameterless result, the
			// same form the cancel paths return.
			return Task.FromResult(new OperationResult<IPickCrabFlyMultipleRewardsView>()).AsInterfaceAsync();
		}

		private Task<IOperationResult<IPickCrabFlyProgressSymbolView[]>> CreateFlyProgressSymbolViewAsync(
			string themeName,
			Models.Rewards.RewardModel reward, int progressSymbolViewCount, CancellationToken token
		)
		{
			// Requests progressSymbolViewCount views for the same reward. A count of 3 makes three
			// factory calls, and a count of 0 makes none.
			return TransactionsFacade.CreateAllOrDisposeAsync(token,
					TransactionFacadeHelper.WrapTasksWithFunc(Enumerable.Range(0, progressSymbolViewCount)
						.Select(_ => _viewFactory.CreateFlyProgressSymbolViewAsync(themeName, reward, token))))
				.AsInterfaceAsync();
		}
	}
}
