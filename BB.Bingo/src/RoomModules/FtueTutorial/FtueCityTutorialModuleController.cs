/*
 * Loads the tutorial module's assets and starts the buy-cards-screen flow when that step applies.
 * The mandatory bundle list is read once in the constructor. So the info provider's CurrentStep
 * must already be resolved when this controller is constructed, or the list comes out empty.
 * Loading runs the base load first and then the module's assets, and it stops early if
 * cancellation is requested between the two.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.FtueTutorial.Common;
using BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen;
using BB.Commands;
using BB.Controllers;
using BB.Features.Ftue.Infrastructure;
using Ioc;

namespace BB.Bingo.RoomModules.FtueTutorial
{
    internal class FtueCityTutorialModuleController : ModuleControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IFtueCityTutorialInfoProvider _infoProvider;
        private readonly ILoader _moduleAssetsLoader;
        
        public FtueCityTutorialModuleController(IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder, IFtueCityTutorialInfoProvider infoProvider, IFtueCityTutorialPathResolver pathResolver, ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
            _infoProvider = infoProvider;
            // The loader is tied to the module id "ftue_tutorial" and to the bundles needed for
            // the step as it stands now.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(infoProvider.Id)
                .WithMandatoryBundles(pathResolver.GetMandatoryBundleIds()).Build();
        }

        protected override void OnInitialize()
        {
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);
            // Checks for cancellation after the base load, so a cancelled load does not start
            // loading the tutorial bundles.
            if (token.IsCancellationRequested)
            {
                return;
            }

            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            // For any step other than BuyCards, the module starts without creating a child
            // controller.
            if (_infoProvider.CurrentStep == FtueTutorialStep.BuyCards)
            {
                _createControllerCommand.CreateAndAddController<FtueBuyCardsScreenController>(this);
            }
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
        }
    }
}
