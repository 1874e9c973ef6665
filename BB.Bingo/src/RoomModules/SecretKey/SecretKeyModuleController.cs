/*
 * Drives the secret key modifier in a bingo room. Loading fetches the module's assets. While the
 * module is started, it creates one SecretKeyCardController per loaded bingo card and removes them
 * all when the round summary starts. OnStart and OnStop subscribe and unsubscribe the same two
 * handlers, and _cardsControllers holds the card controllers between those two events.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomModules.SecretKey.Common;
using BB.Bingo.RoomModules.SecretKey.Round;
using BB.Commands;
using BB.Controllers;

namespace BB.Bingo.RoomModules.SecretKey
{
    class SecretKeyModuleController : ModuleControllerBase
    {
        private readonly BingoEventAggregator _eventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ILoader _moduleAssetsLoader;

        /// <summary>
        /// Null before the first cards load and after each round summary start.
        /// </summary>
        private List<SecretKeyCardController> _cardsControllers;

        public SecretKeyModuleController(BingoEventAggregator eventAggregator, ISecretKeyPathResolver secretKeyPathResolver,
                                         ISecretKeyInfoProvider secretKeyInfoProvider, ICreateControllerCommand createControllerCommand,
                                         IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder)
        {
            _eventAggregator = eventAggregator;
            _createControllerCommand = createControllerCommand;
            // The loader is built once, for this module's id, with the path resolver as the
            // bundles container.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder.ForModule(secretKeyInfoProvider.Id)
                                                           .WithBundlesContainer(secretKeyPathResolver)
                                                           .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize() { }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);
            // A cancellation after the base load skips loading the module assets.
            if (token.IsCancellationRequested) return;
            await _moduleAssetsLoader.LoadAsync(token);
        }

        protected override void OnStart()
        {
            _eventAggregator.Room.BingoCardsLoaded.Subscribe(OnBingoCardsLoaded);
            _eventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundCompleted);
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.BingoCardsLoaded.Unsubscribe(OnBingoCardsLoaded);
            _eventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundCompleted);
        }

        protected override void OnDispose()
        {
        }

        protected void OnBingoCardsLoaded(IReadOnlyCollection<IBingoCard> cards)
        {
            // A fresh list is created on every cards load, replacing any previous reference.
            _cardsControllers = new List<SecretKeyCardController>();

            foreach (var card in cards)
            {
                var parameters = new SecretKeyCardController.Parameters(card);
                // Each card controller is created with this controller passed as the one it is
                // added to.
                var secretKeyCardController = _createControllerCommand
                    .CreateAndAddController<SecretKeyCardController, SecretKeyCardController.Parameters>(
                         this, parameters);
                _cardsControllers.Add(secretKeyCardController);
            }
        }

        /// <summary>
        /// If no BingoCardsLoaded came before, the list is null
        /// and nothing is removed.
        /// </summary>
        protected void OnRoundCompleted()
        {
            // Each card controller is detached through RemoveController, then the list is cleared
            // so the next cards load starts from an empty set.
            _cardsControllers?.ForEach(c => RemoveController(c));
            _cardsControllers = null;
        }
    }
}
