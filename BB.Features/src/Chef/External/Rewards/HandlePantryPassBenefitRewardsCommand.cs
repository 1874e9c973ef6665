/*
 * Handles a ready pantry pass benefit reward. It takes the first such reward, shows a spinner
 * overlay while the benefit popup asset downloads, then runs CollectPantryPassBenefitController.
 * If the player picks now, it opens the chef's golden pantry through a deeplink-style open.
 * Cancellation of the parent controller stops the flow after the download.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.External.PantryPass;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;

namespace BB.Features.Chef.External.Rewards
{
	internal class HandlePantryPassBenefitRewardsCommand : IHandlePantryPassBenefitRewardsCommand
	{
		public HandlePantryPassBenefitRewardsCommand(
			IOverlayFactory overlayFactory,
			System.Func<string[], IChefAssetLoader> chefAssetLoaderFactory,
			IChefResourcesPathResolver pathResolver,
			ICreateControllerCommand createControllerCommand,
			IOpenChefCommand openChefCommand)
		{
			_overlayFactory = overlayFactory;
			_chefAssetLoaderFactory = chefAssetLoaderFactory;
			_pathResolver = pathResolver;
			_createControllerCommand = createControllerCommand;
			_openChefCommand = openChefCommand;
		}

		public async Task ExecuteAsync(ControllerBase parentController, IViewContext viewContext, IReadOnlyList<RewardModel> rewards)
		{
			// Only the first ready benefit reward is handled; any others in the list are ignored.
			var reward = rewards.FirstOrDefault(r => r.IsPantryPassBenefitReady());
			if (reward is null)
			{
				Log.Error("No pantry pass benefit rewards found");
				return;
			}

			var chefId = reward.Options.ChefId;
			var downloaded = await DownloadPopupAsync(chefId, viewContext, parentController.StopToken);
			// The flow stops if the parent controller stopped during the download or the download
			// failed, so no controller is created.
			if (parentController.StopToken.IsCancellationRequested || !downloaded)
			{
				return;
			}

			var model = reward.Options.PantryPassBenefit;
			// The parameters use the default fast mode, so the popup plays its normal show and
			// hide.
			var result = await _createControllerCommand.CreateAndAddControllerAsync<CollectPantryPassBenefitController, CollectPantryPassControllerBase<PantryPassBenefitRewardOptionsModel>.Parameters, CollectPantryPassResult>(
				parentController, new CollectPantryPassControllerBase<PantryPassBenefitRewardOptionsModel>.Parameters(model, chefId), viewContext: viewContext);

			// The chef opens only when the controller completed and returned PickNow. Pick Later,
			// or a controller that did not complete, ends the command.
			if (result.IsCompleted && result.Result == CollectPantryPassResult.PickNow)
			{
				var chefLink = new ChefLinkAction(ChefLink.OpenGoldenPantry, chefId);
				await _openChefCommand.ExecuteAsync(parentController, chefLink, ChefOpenSource.Deeplink, viewContext);
			}
		}

		private async Task<bool> DownloadPopupAsync(int chefId, IViewContext viewContext, System.Threading.CancellationToken token)
		{
			// The spinner overlay stays up for exactly the duration of the download, because
			// disposing the handle removes it.
			using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
			{
				var resourcePath = _pathResolver.GetCollectPantryPassBenefitPopupPath(chefId);
				var key = resourcePath.GetContentNodeKey();
				return await _chefAssetLoaderFactory.Invoke(new[] { key }).LoadAssetsAsync(DownloadSettings.WithHighPriority, viewContext, token);
			}
		}

		private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(HandlePantryPassBenefitRewardsCommand));

		private readonly IOverlayFactory _overlayFactory;
		private readonly System.Func<string[], IChefAssetLoader> _chefAssetLoaderFactory;
		private readonly IChefResourcesPathResolver _pathResolver;
		private readonly ICreateControllerCommand _createControllerCommand;
		private readonly IOpenChefCommand _openChefCommand;
	}
}
