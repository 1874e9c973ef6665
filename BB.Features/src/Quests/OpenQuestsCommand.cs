/*
 * Opens the quests feature screen once its resource checkpoint is loaded, and does nothing if that
 * screen is already open. ExecuteAsync runs three steps in order: it checks the scene holder,
 * preloads the quest package, and creates a QuestsController under the caller's controller.
 */
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Quests.Controllers;
using BB.Features.Resources.Loader;
using BB.Features.Utils;

namespace BB.Features.Quests
{
    public class OpenQuestsCommand : IOpenQuestsCommand
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly ISceneHolder _sceneHolder;

        public OpenQuestsCommand(
            ICreateControllerCommand createControllerCommand,
            IPreloadResourcesCommand preloadResourcesCommand,
            ISceneHolder sceneHolder)
        {
            _createControllerCommand = createControllerCommand;
            _preloadResourcesCommand = preloadResourcesCommand;
            _sceneHolder = sceneHolder;
        }

        public async Task ExecuteAsync(ControllerBase controller, IViewContext viewContext)
        {
            // Leaving early here means a repeated call never preloads again and never stacks a
            // second quests screen.
            if (_sceneHolder.CheckIfOpened(FeatureSceneType.Quests))
            {
                return;
            }

            // Uses the caller's StopToken, so closing the parent controller stops the preload.
            // With AskForRetry, a failure can prompt the user before a result comes back; a false
            // result skips opening.
            var preloadResult =
                await _preloadResourcesCommand.ExecuteAsync(
                    PackageAttributes.Checkpoints.Quest, viewContext, controller.StopToken, PreloadMode.AskForRetry);

            if (preloadResult)
            {
                // The scene stays marked as opened only while the controller is being created;
                // disposing the handle ends that mark once the await finishes or throws.
                using (_sceneHolder.OpenFeature(FeatureSceneType.Quests))
                {
                    await _createControllerCommand.CreateAndAddControllerAsync<QuestsController, Monosyne.Unit>(
                        controller,
                        viewContext: viewContext,
                        overlaySettings: OverlaySettings.InvisibleOverlay);
                }
            }
        }
    }
}
