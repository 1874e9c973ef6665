/*
 * Runs the match-two-daubs flow during a round. After module assets load, it listens for cards
 * loading and for the round summary starting. Between those two events it listens to valid daubs,
 * counts each first- or second-kind mod in the shared info provider, and when a kind is matched
 * plays the announcer sound and shows the announcer popup while cards are disabled. Counters and
 * the card reference are reset at both round boundaries.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.Interfaces;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.Room.Modules.Features.Announcer;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.Cell;
using BB.Bingo.RoomBasis.BingoCards.Card.Common.Models;
using BB.Bingo.RoomModules.MatchTwoDaubs.Common;
using BB.Bingo.RoomModules.MatchTwoDaubs.Round;
using BB.Controllers;
using BB.Utils;

namespace BB.Bingo.RoomModules.MatchTwoDaubs
{
    internal class MatchTwoDaubsModuleController : ModuleControllerBase
    {
        private readonly BingoEventAggregator _eventAggregator;
        private readonly IMatchTwoDaubsInfoProvider _matchTwoDaubsInfoProvider;
        private readonly IFeatureModsSoundPlayerProvider _modsSoundPlayerProvider;
        private readonly IMatchTwoDaubsPathResolver _matchTwoDaubsPathResolver;
        private readonly IShowAnnouncerCommand _showAnnouncerCommand;
        private readonly ILoader _moduleAssetsLoader;
        /// <summary>
        /// Set while a round is running and null otherwise; it is used to toggle card input around
        /// the announcer.
        /// </summary>
        private IReadOnlyCollection<IBingoCard> _cards;

        public MatchTwoDaubsModuleController(
            BingoEventAggregator eventAggregator,
            IMatchTwoDaubsInfoProvider matchTwoDaubsInfoProvider,
            IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
            IMatchTwoDaubsPathResolver matchTwoDaubsPathResolver,
            IModuleAssetsLoaderBuilder moduleAssetsLoaderBuilder,
            IShowAnnouncerCommand showAnnouncerCommand)
        {
            _eventAggregator = eventAggregator;
            _matchTwoDaubsInfoProvider = matchTwoDaubsInfoProvider;
            _modsSoundPlayerProvider = modsSoundPlayerProvider;
            _matchTwoDaubsPathResolver = matchTwoDaubsPathResolver;
            _showAnnouncerCommand = showAnnouncerCommand;
            // Asset loader scoped to this module's id, taking its bundles from the path resolver.
            _moduleAssetsLoader = moduleAssetsLoaderBuilder
                .ForModule(matchTwoDaubsInfoProvider.Id)
                .WithBundlesContainer(matchTwoDaubsPathResolver)
                .Build();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
            // do nothing
        }

        protected override async Task OnLoadAsync(CancellationToken token)
        {
            await base.OnLoadAsync(token);

            // Cancellation during the base load skips the module asset load.
            if (token.IsCancellationRequested)
            {
                return;
            }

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
            // do nothing
        }

        /// <summary>
        /// ValidDaub is subscribed here and not in OnStart, so daubs are counted only between cards
        /// loading and the round summary starting.
        /// </summary>
        private void OnBingoCardsLoaded(IReadOnlyCollection<IBingoCard> cards)
        {
            _cards = cards;

            ResetDauberCounters();

            _eventAggregator.Room.ValidDaub.Subscribe(OnValidDaub);
        }

        /// <summary>
        /// Unsubscribing before the reset keeps later daubs from being counted. Clearing _cards
        /// tells an announcer still in progress not to re-enable the cards.
        /// </summary>
        private void OnRoundCompleted()
        {
            _eventAggregator.Room.ValidDaub.Unsubscribe(OnValidDaub);

            ResetDauberCounters();

            _cards = null;
        }

        private void ResetDauberCounters()
        {
            _matchTwoDaubsInfoProvider.ResetDauberCounters();
        }

        private void OnValidDaub(ICardCell cell)
        {
            // Each mod on the cell is handled on its own. OnModCollectStart is async void, so
            // ForEach does not wait for any announcer to finish.
            cell.Mods.ForEach(OnModCollectStart);
        }

        private async void OnModCollectStart(CellModModel mod)
        {
            switch (mod.Type)
            {
                case BingoModifiers.MatchTwoDaubsFirst:
                    _matchTwoDaubsInfoProvider.IncreaseFirstDauberCount();
                    break;
                case BingoModifiers.MatchTwoDaubsSecond:
                    _matchTwoDaubsInfoProvider.IncreaseSecondDauberCount();
                    break;
            }

            // The tally is raised before the match test, so the new mod counts toward it. Starting
            // from 0/0, a first-kind mod makes first=1, and 1 <= 0 is false, so nothing plays; a
            // following second-kind mod makes second=1, and 1 <= 1 is true, so the announcer
            // plays. Mods of other types never match.
            var needPlayAnimation = _matchTwoDaubsInfoProvider.IsDaubersMatched(mod.Type);
            if (needPlayAnimation)
            {
                _modsSoundPlayerProvider
                    .Provide(mod.Type)
                    .PlaySound("sound_announcer");

                // Card input is disabled for as long as the announcer shows.
                SetCardsAvailability(false);

                await _showAnnouncerCommand.ExecuteAsync<IMatchAnnouncerView>(
                    this,
                    _matchTwoDaubsPathResolver.ResolveAnnouncerViewPath());

                // If the round summary began while the announcer was showing, _cards is null and
                // the cards are left as they are.
                if (_cards != null)
                {
                    SetCardsAvailability(true);
                }
            }
        }

        private void SetCardsAvailability(bool enabled)
        {
            // Only cards that are themselves active get re-enabled; inactive cards stay disabled
            // in both cases.
            _cards.ForEach(c => c.View.Enabled = c.IsActive && enabled);
        }
    }
}
