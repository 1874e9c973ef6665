/*
 * Loads the shadow card module's assets and config. While started, it creates a shadow card
 * controller for each round whose activated cards include collection cards, and removes it when
 * the round summary starts. OnLoadAsync loads the bundles first and only then stores the config on
 * the shared info provider. OnStart and OnStop subscribe and unsubscribe the same two room event
 * handlers, which ties the child controller's life to the round.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.RoomModules.ShadowCard.Cards;
using BB.Controllers;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomModules.ShadowCard.Common;
using BB.Bingo.RoomModules.ShadowCard.Common.Models;
using BB.Commands;
using BB.Utils;
using Ioc;
using BB.Features.ResourceConfig;

namespace BB.Bingo.RoomModules.ShadowCard
{
    internal class ShadowCardModuleController : ModuleControllerBase
    {
        private readonly BingoEventAggregator _eventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IShadowCardInfoProvider _shadowCardInfoProvider;
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly IShadowCardPathResolver _shadowCardPathResolver;
        private readonly ILoader _assetsLoader;
        
        private ShadowCardController _shadowCardController;

        public ShadowCardModuleController(
            BingoEventAggregator eventAggregator,
            ICreateControllerCommand createControllerCommand,
            IShadowCardInfoProvider shadowCardInfoProvider,
            IResourceConfigLoader resourceConfigLoader,
            IShadowCardPathResolver shadowCardPathResolver,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder)
        {
            _eventAggregator = eventAggregator;
            _createControllerCommand = createControllerCommand;
            _shadowCardInfoProvider = shadowCardInfoProvider;
            _resourceConfigLoader = resourceConfigLoader;
            _shadowCardPathResolver = shadowCardPathResolver;
            // The assets loader is built once, for this module's id plus the optional bundles the
            // path resolver lists.
            _assetsLoader = moduleAssetsLoaderBuilder.ForModule(shadowCardInfoProvider.Id).WithOptionalBundles(_shadowCardPathResolver.GetOptionalBundleIds()).Build();
        }

        public override bool HasFastInitialization => true;
        
        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);

            // Each awaited step is followed by a cancellation check, so a cancelled load skips the
            // later steps and never assigns the config.
            if (token.IsCancellationRequested)
                return;

            await _assetsLoader.LoadAsync(token);

            if (token.IsCancellationRequested)
            {
                return;
            }
            
            // The loader is given ShadowCardConfig.Default as the fallback value for the resolved
            // path.
            _shadowCardInfoProvider.Config = await _resourceConfigLoader.GetConfigOrDefaultAsync<ShadowCardConfig>(
                _shadowCardPathResolver.ResolveConfigPath(),
                ShadowCardConfig.Default,
                token);
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _eventAggregator.Room.RoundCardsActivated.Subscribe(OnRoundCardsActivated);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundCompleted);
        }

        protected override void OnStop()
        {
            // Removes exactly the handlers added in OnStart, so a stopped module no longer reacts
            // to card activation or round summaries.
            _eventAggregator.Room.RoundCardsActivated.Unsubscribe(OnRoundCardsActivated);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundCompleted);
        }

        protected override void OnDispose()
        {
        }

        private async void OnRoundCardsActivated(IReadOnlyCollection<RoomBasis.BingoCards.Card.IBingoCard> cards)
        {
            // Only cards with a positive CollectionId count. For cards with ids 0, 3, 0 and 5, two
            // cards are passed on; with none, the round gets no controller.
            var collectionCards = cards.Where(c => c.CollectionId > 0).ToArray();
            
            if (collectionCards.Length == 0)
                return;

            var parameters = new ShadowCardController.Parameters(collectionCards);
            // Creation is tied to StopToken, and a cancelled result is dropped, so stopping
            // mid-creation adds no controller.
            var controllerResult =
                await _createControllerCommand.CreateControllerAsync<ShadowCardController, ShadowCardController.Parameters>(
                    parameters, token: StopToken);

            if (controllerResult.IsCancelled)
                return;

            _shadowCardController = controllerResult.Result;
            AddController(_shadowCardController);
        }

        private void OnRoundCompleted()
        {
            // Removes the most recently created controller, if one has ever been created.
            if (_shadowCardController != null)
            {
                RemoveController(_shadowCardController, true);
            }
        }
    }
}
