/*
 * Handles pantry pass rewards in four steps. It picks the first reward that is a pantry pass or
 * contains one, then downloads the collect popup asset behind a spinner overlay. Next it runs the
 * collect controller, and if the player picks now, it opens the chef's golden pantry. The steps
 * are awaited in order, and each await resumes on the captured context. The flow ends quietly if
 * no reward is found, the download fails, or the parent controller is stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup;
using BB.Features.Models.Rewards;
using BB.Features.Resources.Remote.Assets;
using BB.Features.Resources.Remote.Models;
using XLog;

namespace BB.Features.Chef.External.PantryPass
{
    internal class HandlePantryPassRewardsCommand : IHandlePantryPassRewardsCommand
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(HandlePantryPassRewardsCommand));
        
        private readonly IOverlayFactory _overlayFactory;
        private readonly Func<string[], IChefAssetLoader> _chefAssetLoaderFactory;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly BB.Commands.ICreateControllerCommand _createControllerCommand;
        private readonly IOpenChefCommand _openChefCommand;
        
        public HandlePantryPassRewardsCommand(
            IOverlayFactory overlayFactory,
            Func<string[], IChefAssetLoader> chefAssetLoaderFactory,
            IChefResourcesPathResolver pathResolver,
            BB.Commands.ICreateControllerCommand createControllerCommand,
            IOpenChefCommand openChefCommand)
        {
            _overlayFactory = overlayFactory;
            _chefAssetLoaderFactory = chefAssetLoaderFactory;
            _pathResolver = pathResolver;
            _createControllerCommand = createControllerCommand;
            _openChefCommand = openChefCommand;
        }

        public async Task ExecuteAsync(ControllerBase parentController, IViewContext viewContext, IReadOnlyList<RewardModel> rewards, bool useCustomHandling)
        {
            // A reward matches if it is a pantry pass itself or a reward whose options hold one.
            var reward = rewards.FirstOrDefault(r => r.IsPantryPass() || r.ContainsPantryPass());
            
            if (reward == null)
            {
                Log.Error("No pantry pass rewards found");
                return;
            }

            // For a containing reward, the nested pantry pass is used instead. First throws
            // InvalidOperationException if no nested reward satisfies IsPantryPass.
            if (reward.ContainsPantryPass())
            {
                reward = reward.Options.Rewards.First(r => r.IsPantryPass());
            }

            // The chef id is read after unwrapping, so it comes from the pantry pass reward's own
            // options.
            int chefId = reward.Options.ChefId;

            // A failed download and a cancelled stop token both end the flow without opening the
            // popup.
            if (!await DownloadPopupAsync(chefId, viewContext, parentController.StopToken).ConfigureAwait(true) || parentController.StopToken.IsCancellationRequested)
            {
                return;
            }
            
            PantryPassRewardOptionsModel pantryPass = reward.Options.PantryPass;

            var result = await _createControllerCommand.CreateAndAddControllerAsync<CollectPantryPassController, CollectPantryPassControllerBase<PantryPassRewardOptionsModel>.Parameters, CollectPantryPassResult>(parentController, new CollectPantryPassControllerBase<PantryPassRewardOptionsModel>.Parameters(pantryPass, chefId), null, null, viewContext);
            // Only a completed result of PickNow opens the pantry; any other result, or a result
            // that did not complete, ends here.
            if (result.IsCompleted && result.Result == CollectPantryPassResult.PickNow)
            {
                // The link targets the golden pantry with no dish or category (-1 each). The
                // functionality is Recommendation when custom handling is requested and None
                // otherwise.
                var action = new ChefLinkAction(ChefLink.OpenGoldenPantry, chefId, dishId: -1, categoryId: -1, functionality: useCustomHandling ? Domain.Models.FunctionalityType.Recommendation : Domain.Models.FunctionalityType.None);
                await _openChefCommand.ExecuteAsync(parentController, action, ChefOpenSource.Deeplink, viewContext).ConfigureAwait(true);
            }
        }

        
        /// <summary>
        /// Builds a loader for just the popup's content node key and returns its success flag. The
        /// overlay is disposed when loading finishes or throws, so the spinner goes away either
        /// way.
        /// </summary>
        private async Task<bool> DownloadPopupAsync(int chefId, IViewContext viewContext, CancellationToken stopToken)
        {
            var key = _pathResolver.GetCollectPantryPassPopupPath(chefId).GetContentNodeKey();
            var service = _chefAssetLoaderFactory(new[] { key });
            
            using (_overlayFactory.Show(viewContext, OverlaySettings.SpinnerWithFadeOverlay))
                return await service.LoadAssetsAsync(DownloadSettings.WithHighPriority, viewContext, stopToken).ConfigureAwait(true);
        }
    }
}
