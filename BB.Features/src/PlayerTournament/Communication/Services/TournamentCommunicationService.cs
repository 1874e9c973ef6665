/*
 * Fetches tournament data, collects rewards and confirms losses over the network. The contests
 * setting decides whether the contest frontend API or the tournament API is used. Each request
 * runs through an execution strategy built fresh from the factory, which decides the error
 * handling. Fetched DTOs are converted to PlayerTournamentModel by the converter.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.PlayerTournament.Communication.Dto;
using BB.Features.PlayerTournament.Communication.Model;
using BB.Features.PlayerTournament.Icon;
using BB.Features.PlayerTournament.Models;
using BB.Features.PlayerTournament.Settings;
using Core;

namespace BB.Features.PlayerTournament.Communication.Services
{
    public class TournamentCommunicationService : ITournamentCommunicationService
    {
        private readonly ITournamentApi _tournamentApi;
        private readonly ITournamentFrontendApi _tournamentFrontendApi;
        private readonly IPlayerTournamentSettings _playerTournamentSettings;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyBuilderFactory;
        private readonly IPlayerTournamentConverter _playerTournamentConverter;

        public TournamentCommunicationService(ITournamentApi tournamentApi,
                ITournamentFrontendApi tournamentFrontendApi, 
                IPlayerTournamentSettings playerTournamentSettings,
                Func<INetworkExecutionStrategyBuilder> executionStrategyBuilderFactory,
                IPlayerTournamentConverter playerTournamentConverter)
        {
            _tournamentApi = tournamentApi;
            _tournamentFrontendApi = tournamentFrontendApi;
            _playerTournamentSettings = playerTournamentSettings;
            _executionStrategyBuilderFactory = executionStrategyBuilderFactory;
            _playerTournamentConverter = playerTournamentConverter;
        }

        public async Task<IOperationResult<PlayerTournamentModel>> GetTournamentDataAsync(string tournamentId, IViewContext viewContext, CancellationToken token)
        {
            if (_playerTournamentSettings.IsContestsEnabled)
            {
                // Contest mode passes the id string through unchanged as the run id.
                var result = await CreateExecutionStrategyBuilder(viewContext, token).Build<GetContestRunBoardDto>().ExecuteAsync(() => _tournamentFrontendApi.GetContestRunBoardAsync(tournamentId), token);
                // The converter runs only on completed results; any other outcome returns an
                // OperationResult built without a model.
                return result.IsCompleted ? new OperationResult<PlayerTournamentModel>(_playerTournamentConverter.ToPlayerTournamentModel(result.Result)) 
                        : new OperationResult<PlayerTournamentModel>();
            }

            // The tournament API needs a numeric id. int.Parse("42") gives 42, while a run id such
            // as "abc" throws FormatException inside the executed lambda, before the API is
            // called.
            var tournamentResult = await CreateExecutionStrategyBuilder(viewContext, token).Build<PlayerTournamentDto>().ExecuteAsync(() => _tournamentApi.GetTournamentDataAsync(int.Parse(tournamentId)), token);
            return tournamentResult.IsCompleted ? new OperationResult<PlayerTournamentModel>(_playerTournamentConverter.ToPlayerTournamentModel(tournamentResult.Result)) 
                        : new OperationResult<PlayerTournamentModel>();
        }

        public Task<OperationResult<TournamentProcessRewardsResponse>> ProcessRewardsAsync(string tournamentId, IViewContext viewContext, CancellationToken token)
        {
            // The contests setting is read only when the strategy runs the lambda, so both APIs
            // share this one strategy. This strategy uses error code 80005 rather than 80001.
            return _executionStrategyBuilderFactory()
                .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                .ShowErrorPopupIfRecoverableException(80005, viewContext, token)
                .Build<TournamentProcessRewardsResponse>()
                .ExecuteAsync(
                    () => _playerTournamentSettings.IsContestsEnabled ? _tournamentFrontendApi.CollectRewardsAsync(tournamentId) : _tournamentApi.ProcessRewardsAsync(int.Parse(tournamentId)),
                    token
                );
        }
        
        public Task ConfirmLossAsync(string tournamentId, CancellationToken token)
        {
            // Always uses the frontend API whatever the contests setting, and runs as a silent
            // request with none of the popup steps the other calls add.
            return _executionStrategyBuilderFactory().ForSilentRequest(80006).Build().ExecuteAsync(()=>_tournamentFrontendApi.ConfirmLossAsync(tournamentId), token);
        }

        /// <summary>
        /// Used by both data-fetch paths: it adds the connection-lost popup and then the
        /// recoverable-error popup with code 80001, on a new builder each call.
        /// </summary>
        private INetworkExecutionStrategyBuilder CreateExecutionStrategyBuilder(IViewContext viewContext, CancellationToken token)
        {
            return _executionStrategyBuilderFactory()
                    .ShowConnectionLostPopupIfNoInternet(viewContext, token)
                    .ShowErrorPopupIfRecoverableException(80001, viewContext, token);
        }
    }
}
