/*
 * Loads and assembles the crab game's views for a theme. Each method asks the path resolver for an
 * asset path, loads the asset through the base class's CreateViewAsync, then chains setup steps in
 * a ViewFactoryFlow before returning the operation result. The main game popup needs its JSON
 * config first, then a wave with its own crab set, a crab view for each crab component and a
 * sounds view. Each helper returns Cancelled when loading is cancelled or the token fires, and
 * disposes what it had already loaded. The reward popups fill their rewards component through the
 * shared rewards command.
 */
using BB.Features.SaveUpGame.Common.Resources;
using BB.Controllers;
using Core;
using System.Threading;
using System.Threading.Tasks;
using BB.Utils;
using BB.Features.PickCrab.Common.Models.Game;
using BB.Features.PickCrab.Game.Resources.Popups;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Command;
using System.Linq;
using BB.Features.Views;
using BB.Features.PickCrab.Game.Resources.Views;
using BB.Features.PickCrab.Game.Resources.Components;
using BB.Features.Utils;
using System;
using BB.Features.ErrorHandling;
using BB.Features.ResourceConfig;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.UnitOfWork;

namespace BB.Features.PickCrab.Game.Resources {

	internal class PickCrabGameViewFactory : SaveUpViewFactoryBase, IPickCrabGameViewFactory {

		private readonly IPickCrabGamePathResolver _pathResolver;
		private readonly IResourceConfigLoader _resourceConfigLoader;
		private readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;

		public PickCrabGameViewFactory(ICreateResourceCommand createResourceCommand, IErrorHandler errorHandler, IShowErrorPopupCommand showErrorPopupCommand, 
			IPickCrabGamePathResolver pathResolver, IResourceConfigLoader resourceConfigLoader, ISetupRewardsComponentCommand setupRewardsComponentCommand)
			: base(createResourceCommand, errorHandler, showErrorPopupCommand)
		{
			_pathResolver = pathResolver;
			_resourceConfigLoader = resourceConfigLoader;
			_setupRewardsComponentCommand = setupRewardsComponentCommand;
		}

		public async Task<IOperationResult<IPickCrabGamePopupView>> CreateGamePopupViewAsync(string themeName, IViewContext viewContext, CancellationToken token)
		{
			// PickCrabGameConfig.Default is passed to the loader as the fallback value, so the
			// flow always has a config to apply.
			var config = await _resourceConfigLoader.GetConfigOrDefaultAsync(_pathResolver.GetGamePopupConfigPath(themeName), PickCrabGameConfig.Default, token);
			// Checked before any view is loaded, so a cancelled call returns an empty result
			// without loading views or showing an error popup.
			if (token.IsCancellationRequested)
			{
				return new OperationResult<IPickCrabGamePopupView>();
			}

			// The steps are chained in this order: the config is applied before the wave, crab and
			// sound views are attached to the popup.
			var createViewOperation = await new ViewFactoryFlow<IPickCrabGamePopupView>(() => CreateViewAsync<IPickCrabGamePopupView>(_pathResolver.GetGamePopupViewPath(themeName), token), token, nameof(CreateGamePopupViewAsync))
				.WithVoid(v => v.SetupConfig(config))
				.WithTask(v => CreateWaveWithCrabViewsAsync(themeName, v, token))
				.WithTask(v => CreateCrabViewsAsync(themeName, v, token))
				.WithTask(v => CreateSoundViewAsync(themeName, v, token))
				.RunAsync();

			// Only the methods that take a viewContext report a cancelled flow; the base helper is
			// given the token and, as its name states, shows the error popup only when the token
			// itself was not cancelled.
			if (createViewOperation.IsCancelled)
			{
				await ShowErrorPopupIfCancellationNotRequestedAsync(viewContext, token);
			}

			return createViewOperation;
		}

		/// <summary>
		/// ShowCreditsFlying depends only on the first reward: [Credits, Powerup] sets it true,
		/// while [Powerup, Credits] or an empty array sets it false, since FirstOrDefault then
		/// gives null.
		/// </summary>
		public Task<IOperationResult<IPickCrabGameJackpotPopupView>> CreateJackpotPopupViewAsync(string themeName, RewardModel[] rewards, CancellationToken token) =>
			new ViewFactoryFlow<IPickCrabGameJackpotPopupView>(() => CreateViewAsync<IPickCrabGameJackpotPopupView>(_pathResolver.GetJackpotPopupViewPath(themeName), token), token, nameof(CreateJackpotPopupViewAsync))
				.WithTask(v => _setupRewardsComponentCommand.ExecuteAsync(v.RewardsComponent, rewards, token))
				.WithVoid(v => v.ShowCreditsFlying = rewards.FirstOrDefault()?.Type == RewardType.Credits)
				.RunAsync();

		public Task<IOperationResult<IPickCrabBalloonsActivatedPopupView>> CreateBalloonsActivatedPopupViewAsync(string themeName, CancellationToken token) =>
			CreateViewAsync<IPickCrabBalloonsActivatedPopupView>(_pathResolver.GetBalloonsActivatedPopupViewPath(themeName), token);

		public async Task<IOperationResult<IPickCrabRoundCompletePopupView>> CreateRoundCompletePopupViewAsync(string themeName, int roundNumber, PickCrabCompletedPart completedPart, RewardModel[] rewards, IViewContext viewContext, CancellationToken token)
		{
			// The crab is loaded as a sub-item and handed to the popup through SetCrabView; the
			// rewards are then filled and the round number and completed part set.
			var createViewOperation = await new ViewFactoryFlow<IPickCrabRoundCompletePopupView>(() => CreateViewAsync<IPickCrabRoundCompletePopupView>(_pathResolver.GetRoundCompletePopupViewPath(themeName), token), token, nameof(CreateRoundCompletePopupViewAsync))
				.WithSubItem(() => CreateViewAsync<RemoteResourceContentView>(_pathResolver.GetRoundCompleteCrabViewPath(themeName), token), (popup, crab) =>
				{
					popup.SetCrabView(crab);
				})
				.WithTask(v => _setupRewardsComponentCommand.ExecuteAsync(v.RewardsComponent, rewards, token))
				.WithVoid(v => v.Setup(roundNumber, completedPart))
				.RunAsync();

			if (createViewOperation.IsCancelled)
			{
				await ShowErrorPopupIfCancellationNotRequestedAsync(viewContext, token);
			}

			return createViewOperation;
		}

		public Task<IOperationResult<IPickCrabFlyMultipleRewardsView>> CreateFlyMultipleCreditsViewAsync(string themeName, CancellationToken token) =>
			CreateViewAsync<IPickCrabFlyMultipleRewardsView>(_pathResolver.GetFlyMultipleCreditsViewPath(themeName), token);

		public Task<IOperationResult<IPickCrabFlyMultipleRewardsView>> CreateFlyMultiplePowerupsViewAsync(string themeName, string powerUpTypeName, CancellationToken token) =>
			CreateViewAsync<IPickCrabFlyMultipleRewardsView>(_pathResolver.GetFlyMultiplePowerupsViewPath(themeName, powerUpTypeName), token);

		/// <summary>
		/// The single reward is wrapped in a one-element array because the rewards command takes an
		/// array.
		/// </summary>
		public Task<IOperationResult<IPickCrabFlyProgressSymbolView>> CreateFlyProgressSymbolViewAsync(string themeName, RewardModel reward, CancellationToken token) =>
			new ViewFactoryFlow<IPickCrabFlyProgressSymbolView>(() => CreateViewAsync<IPickCrabFlyProgressSymbolView>(_pathResolver.GetFlyProgressSymbolViewPath(themeName), token), token, nameof(CreateFlyProgressSymbolViewAsync))
				.WithTask(v => _setupRewardsComponentCommand.ExecuteAsync(v.RewardsComponent, new[] { reward }, token))
				.RunAsync();

		/// <summary>
		/// Loads one crab view per crab component and gives view i to component i; with 3
		/// components the set holds 3 views, indexed 0 to 2.
		/// </summary>
		private async Task<IOperationResult> CreateCrabViewsAsync(string themeName, IPickCrabGamePopupView popupView, CancellationToken token)
		{
			var viewSetOperation = await CreateCrabViewSetAsync(themeName, popupView.CrabComponents.Count, token);

			// Both checks are needed because the set may finish just as the token fires;
			// DisposeIfCompleted then releases a set that did finish instead of leaving it unused.
			if (viewSetOperation.IsCancelled || token.IsCancellationRequested)
			{
				viewSetOperation.DisposeIfCompleted();
				return OperationResult.Cancelled;
			}

			var crabViews = viewSetOperation.Result.Views;
			popupView.CrabComponents.ForEach((c, index) => c.SetupView(crabViews[index]));

			return OperationResult.Completed;
		}

		private async Task<IOperationResult> CreateSoundViewAsync(string themeName, IPickCrabGamePopupView popupView, CancellationToken token)
		{
			var soundOperation = await CreateViewAsync<IPickCrabSoundsView>(_pathResolver.GetSoundObjectPath(themeName), token);

			if (soundOperation.IsCancelled || token.IsCancellationRequested)
			{
				soundOperation.DisposeIfCompleted();
				return OperationResult.Cancelled;
			}

			var soundsView = soundOperation.Result;
			popupView.SetSoundsView(soundsView);
			return OperationResult.Completed;
		}

		/// <summary>
		/// Called twice per game popup, once for the wave and once for the components, so 3 crab
		/// components mean 6 crab views loaded in total.
		/// </summary>
		private Task<IOperationResult<ViewsSet<IPickCrabGameCrabView>>> CreateCrabViewSetAsync(string themeName, int count, CancellationToken token) =>
			ViewsSetHelper.CreateAllOrDisposeAsync(() => CreateViewAsync<IPickCrabGameCrabView>(_pathResolver.GetCrabViewPath(themeName), token), count, token);

		private async Task<IOperationResult> CreateWaveWithCrabViewsAsync(string themeName, IPickCrabGamePopupView popupView, CancellationToken token)
		{
			// Loads the wave and its own crab set, sized like the crab components, as one pair; a
			// cancelled result carries neither view.
			var result = await TransactionsFacade.CreateAllOrDisposeAsync(
				() => CreateViewAsync<IPickCrabGameWaveView>(_pathResolver.GetWaveViewPath(themeName), token),
				() => CreateCrabViewSetAsync(themeName, popupView.CrabComponents.Count, token),
				token);

			if (result.IsCancelled)
			{
				return OperationResult.Cancelled;
			}

			var(waveView, crabViewSet) = result.Result;
			// The token can fire after both loads have finished; the two views are not yet
			// attached to the popup, so they are disposed here rather than leaked.
			if (token.IsCancellationRequested)
			{
				waveView.Dispose();
				crabViewSet.Dispose();
				return OperationResult.Cancelled;
			}

			popupView.SetupWave(waveView, crabViewSet.Views);
			return OperationResult.Completed;
		}
	}

}
