/*
 * Handles a chef tier level-up reward. It sets ShouldPlayClassUnlockAnimations on the session and,
 * when the reward carries a pantry pass benefit, downloads and shows the collect pantry pass popup
 * in a child view context. If the player picks the benefit now, it is copied into the golden
 * pantry data provider, the session is set to use it, and the result asks the caller to close its
 * popup. Otherwise the default result is returned.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Domain.DataProviders;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.External.PantryPass;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Tutorial.Infrastructure;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote.Models;
using Core;
using Core.Utils;

namespace BB.Features.Chef.Popup.Main.TiersMapPopup.TierLevelUp
{
	
	internal class TierLevelUpRewardHandler : ITierLevelUpRewardHandler
	{
		public TierLevelUpRewardHandler(
			ChefSession chefSession,
			IOverlayFactory overlayFactory,
			Func<string[], IChefAssetLoader> chefAssetLoaderFactory,
			IChefResourcesPathResolver pathResolver,
			ICreateControllerCommand createControllerCommand,
			IChefGoldenPantryDataProvider goldenPantryDataProvider,
			IChefTutorialStepsHolder tutorialStepsHolder)
		{
			_chefSession = chefSession;
			_overlayFactory = overlayFactory;
			_chefAssetLoaderFactory = chefAssetLoaderFactory;
			_pathResolver = pathResolver;
			_createControllerCommand = createControllerCommand;
			_goldenPantryDataProvider = goldenPantryDataProvider;
			_tutorialStepsHolder = tutorialStepsHolder;
		}

		public async Task<TierLevelUpHandlerResult> HandleAsync(ControllerBase parentController,
			RewardModel reward)
		{
			// Only tier level-up rewards are accepted; anything else throws before the session is
			// touched.
			if (!reward.IsChefTierLevelUp())
			{
				throw new ArgumentException("HandleAsync: Cannot handle non TierLevelUp reward.");
			}

			// Set before any early return, so it stays set even when the download fails or is
			// cancelled.
			_chefSession.ShouldPlayClassUnlockAnimations = true;

			var result = TierLevelUpHandlerResult.Default;

			if (reward.Options.ChefTierLevelUpOptions.PantryPassBenefit != null)
			{
				// The child view context lives until the popup controller finishes. It is disposed
				// on every exit from this block, including the early return.
				using (IViewContext viewContext = parentController.ViewContext.CreateChild())
				{
					var chefId = reward.Options.ChefId;

					var loaded = await DownloadPopupAsync(chefId, viewContext, parentController.StopToken);

					// A cancelled parent or a failed download skips the popup and returns the
					// default result.
					if (parentController.StopToken.IsCancellationRequested || !loaded)
					{
						return TierLevelUpHandlerResult.Default;
					}

					OperationResult<CollectPantryPassResult> popupResult =
						await _createControllerCommand
							.CreateAndAddControllerAsync<
								CollectPantryPassBenefitController,
								CollectPantryPassControllerBase<PantryPassBenefitRewardOptionsModel>.Parameters,
								CollectPantryPassResult>(
								parentController,
								new CollectPantryPassControllerBase<PantryPassBenefitRewardOptionsModel>.Parameters(
									reward.Options.ChefTierLevelUpOptions.PantryPassBenefit, chefId,
									_tutorialStepsHolder.HasSteps),
								viewContext: viewContext);

					// A popup that did not complete, or that returned any choice other than
					// PickNow, leaves the result as Default.
					if (popupResult.IsCompleted && popupResult.Result == CollectPantryPassResult.PickNow)
					{
						var pantryPassBenefit = new ChefPantryPassBenefitModel(
							reward.Options.ChefTierLevelUpOptions.PantryPassBenefit.Id,
							reward.Options.ChefTierLevelUpOptions.PantryPassBenefit.Amount,
							reward.Options.ChefTierLevelUpOptions.PantryPassBenefit.EndTime,
							reward.Options.ChefTierLevelUpOptions.PantryPassBenefit.CooldownTime,
							reward.Options.ChefTierLevelUpOptions.PantryPassBenefit.TierId,
							reward.Options.ChefTierLevelUpOptions.PantryPassBenefit.Duration);

						_goldenPantryDataProvider.Model.PantryPassBenefit = pantryPassBenefit;

						_chefSession.ShouldUsePantryPass = true;
						// CurrentPantryPass is given the model just stored in
						// Model.PantryPassBenefit.
						_goldenPantryDataProvider.CurrentPantryPass = _goldenPantryDataProvider.Model.PantryPassBenefit;
	
						result = TierLevelUpHandlerResult.ClosePopup;
					}
					
				}
			}

			return result;
		}

		/// <summary>
		/// Keeps a spinner-with-fade overlay open while the single popup asset loads at high
		/// priority, keyed from the chef's popup path. Returns whether loading succeeded.
		/// </summary>
		private async Task<bool> DownloadPopupAsync(int chefId, IViewContext viewContext, System.Threading.CancellationToken stopToken)
		{
			using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
			{
				var contentKey = ResourceMetadataUtils.GetContentNodeKey(
					_pathResolver.GetCollectPantryPassBenefitPopupPath(chefId));
				var assetsLoader = _chefAssetLoaderFactory(new[] { contentKey });

				var loaded = await assetsLoader.LoadAssetsAsync(DownloadSettings.WithHighPriority, viewContext,
					stopToken);

				return loaded;
			}
		}

		private readonly ChefSession _chefSession;
		private readonly IOverlayFactory _overlayFactory;
		private readonly Func<string[], IChefAssetLoader> _chefAssetLoaderFactory;
		private readonly IChefResourcesPathResolver _pathResolver;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IChefGoldenPantryDataProvider _goldenPantryDataProvider;
		private readonly IChefTutorialStepsHolder _tutorialStepsHolder;
	}
}
