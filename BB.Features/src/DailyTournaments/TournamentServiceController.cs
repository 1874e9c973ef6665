/*
 * Watches tournament updates and opens the redeem flow when the user has a reward to collect. On
 * start it builds a silent network strategy with error code 611 and subscribes to the service's
 * Updated source with replay. Each response is turned into a model through that strategy. When the
 * model is successful and has a reward, the caller allows the redeem popup and none is already
 * open, it preloads the closed-tournament popup resources. It then runs TournamentRedeemController
 * with the previous tournament's ranking.
 */
using System;
using BB.Commands;
using BB.Controllers;
using BB.Execution;
using BB.Features.DailyTournaments.Models;
using BB.Features.ErrorHandling;
using BB.Features.Resources.Loader;
using Monosyne;

namespace BB.Features.DailyTournaments
{
    public class TournamentServiceController : ControllerBase
    {
        public sealed class Parameters
        {
            public readonly bool CanShowRedeemPopup;

            public Parameters(bool canShowRedeemPopup)
            {
                CanShowRedeemPopup = canShowRedeemPopup;
            }

            /// <summary>
            /// The legacy map panel's form (fetchWithDelay:): on the map the redeem popup may show, as the
            /// facelift map's Parameters(true); the controller fetches when it starts, nothing here delays it.
            /// </summary>
            public Parameters(bool canShowRedeemPopup = true, bool fetchWithDelay = false) : this(canShowRedeemPopup)
            {
            }
        }

        private readonly ITournamentService _tournamentService;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        /// <summary>
        /// From Parameters; when false, updates are still processed but the redeem popup never
        /// opens.
        /// </summary>
        private readonly bool _canShowRedeemPopup;

        private IExecutionStrategy<TournamentModel> _executionStrategy;
        /// <summary>
        /// Set while a redeem flow is preloading or open, so updates that arrive meanwhile do not
        /// start a second one.
        /// </summary>
        private bool _resultOpened;

        public TournamentServiceController(
            Parameters parameters,
            ITournamentService tournamentService,
            Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
            ICreateControllerCommand createControllerCommand, IPreloadResourcesCommand preloadResourcesCommand)
        {
            _tournamentService = tournamentService;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _createControllerCommand = createControllerCommand;
            _preloadResourcesCommand = preloadResourcesCommand;

            _canShowRedeemPopup = parameters.CanShowRedeemPopup;
        }
        
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _executionStrategy = _executionStrategyBuilderFactory()
                .ForSilentRequest(errorCode: 611)
                .Build<TournamentModel>();

            _tournamentService.Updated.SubscribeWithReplay(TournamentUpdated);
        }

        protected override void OnStop()
        {
            // Updated returns the service's single shared source, so Clear acts on the same
            // instance other subscribers use.
            _tournamentService.Updated.Clear();
            _tournamentService.Updated.Unsubscribe(TournamentUpdated);
        }

        protected override void OnDispose()
        {
        }
        
        private async void TournamentUpdated(TournamentResponse tournamentResponse)
        {
            // A failed response yields a non-completed result and is otherwise ignored here.
            var tournament = await _executionStrategy
                .ExecuteAsync(tournamentResponse.AsTaskAsync, StopToken);

            if (tournament.IsCompleted && _canShowRedeemPopup && tournament.Result.HasReward && !_resultOpened)
            {
                try
                {
                    _resultOpened = true;
                    // With TryOnce, if the resources do not load no popup is shown for this
                    // update; a later update can try again.
                    var success = await _preloadResourcesCommand.ExecuteAsync(PackageAttributes.Checkpoints.TournamentClosedPopup, ViewContext, StopToken, PreloadMode.TryOnce);
                    if (success)
                    {
                        var parameters = new TournamentRedeemController.Parameters(tournament.Result.Id, tournament.Result.Rankings.PreviousTournament);
                        // Awaits the redeem controller's end, which keeps _resultOpened set for
                        // that whole time.
                        _ = await _createControllerCommand.CreateAndAddControllerAsync<TournamentRedeemController, TournamentRedeemController.Parameters, Unit>(
                            this,
                            parameters: parameters);
                    }
                }
                finally
                {
                    // Reset even when preloading or the redeem controller throws, so later updates
                    // can open the popup again.
                    _resultOpened = false;
                }
            }
        }
    }
}
