/*
 * Opens the daily tournament entry popup and turns its outcome into a postcard controller result.
 * ExecuteAsync first reads the last successful tournament from the tournament service. It stops
 * with an error popup if that read failed or if the tournament is not active. Otherwise it
 * preloads the entry visual effect inside a loading-monitoring scope, then hands OpenPopupAsync to
 * WrapOpennedCheckAsync. That wrapper flags the entry scene as opened in the scene holder for the
 * popup's lifetime, so a call made while the flag is set returns at once. Every early exit returns
 * an OperationResult built with no value.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.City;
using BB.Features.DailyTournaments.Models;
using BB.Features.DailyTournaments.Views;
using BB.Features.ErrorHandling;
using BB.Features.Postcard;
using BB.Features.Resources.Loader;
using BB.Features.Utils;
using BB.UI;
using BB.UI.ShowingBehavior;
using Core;
using PackageAttributes;
using Monosyne;
using BB.Features.LoadingMonitoring;

namespace BB.Features.DailyTournaments
{
    class OpenTournamentCommand : IOpenTournamentCommand
    {
        private readonly ITournamentService _tournamentService;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IErrorHandler _errorHandler;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ISceneHolder _sceneHolder;
        private readonly IPreloadResourcesCommand _preloadResourcesCommand;
        private readonly LoadingMonitoringEventAggregator _loadingMonitoringEventAggregator;

        public OpenTournamentCommand(ITournamentService tournamentService, ICreateControllerCommand createControllerCommand, IErrorHandler errorHandler, IShowPopupCommand showPopupCommand,
            ISceneHolder sceneHolder, IPreloadResourcesCommand preloadResourcesCommand, LoadingMonitoringEventAggregator loadingMonitoringEventAggregator)
        {
            _tournamentService = tournamentService;
            _createControllerCommand = createControllerCommand;
            _errorHandler = errorHandler;
            _showPopupCommand = showPopupCommand;
            _sceneHolder = sceneHolder;
            _preloadResourcesCommand = preloadResourcesCommand;
            _loadingMonitoringEventAggregator = loadingMonitoringEventAggregator;
        }

        public async Task<OperationResult<PostcardControllerResult>> ExecuteAsync(ControllerBase controller, IViewContext viewContext, CityConnectionSettings connectionSettings, bool autoLoad)
        {
            // Reads the last successful tournament; IsSuccessful is checked before its Tournament
            // is touched.
            var activeTournament = _tournamentService.GetLastSuccessfulTournament();

            if (!activeTournament.IsSuccessful)
            {
                await _errorHandler.HandleWithErrorPopupAsync(new BB.Features.ErrorHandling.ErrorReporter.ReportableError(673, "", null), viewContext, controller.StopToken);
                return new OperationResult<PostcardControllerResult>();
            }
            // An inactive tournament is reported through the error handler and also shown as the
            // empty-past-result variant of the tournament error popup, which cannot be dismissed
            // by tapping outside.
            if (!activeTournament.Tournament.IsActive)
            {
                _errorHandler.Handle(new BB.Features.ErrorHandling.ErrorReporter.ReportableError(Errors.TournamentDataCalculating, "", null));
                await _showPopupCommand.CreateAndShowPopupAsync<ITournamentErrorPopup, Unit>(
                    viewContext,
                    controller.StopToken,
                    popup => popup.AsEmptyPastResult(),
                    ShowingBehaviors.DefaultNoTapOutside);
                return new OperationResult<PostcardControllerResult>();
            }
            // The monitoring scope is disposed only when this using block ends, so it covers the
            // preload and the whole time the popup is open.
            using (FeaturesLoadingMonitoringHelper.WrapFeatureOpening("tournament_entry_popup", _loadingMonitoringEventAggregator))
            {
                // A false return from the preload ends the command without opening the popup.
                if(!await _preloadResourcesCommand.ExecuteAsync(
                       Checkpoints.DailyTournamentEntryGameVisualEffect, viewContext, controller.StopToken, PreloadMode.AskForRetry, true))    
                    return new OperationResult<PostcardControllerResult>();
                
                return await WrapOpennedCheckAsync(() => OpenPopupAsync(controller, viewContext, connectionSettings));
            }
        }

        private async Task<OperationResult<PostcardControllerResult>> WrapOpennedCheckAsync(Func<Task<OperationResult<PostcardControllerResult>>> func)
        {
            // If the entry scene is already flagged as opened, nothing is shown and an empty
            // result is returned, so overlapping calls open at most one popup.
            if (_sceneHolder.CheckIfOpened(FeatureSceneType.TournamentEntry))
                return new OperationResult<PostcardControllerResult>();

            _sceneHolder.SetFeatureOpened(FeatureSceneType.TournamentEntry);
            try
            {
                return await func();
            }
            finally
            {
                // Clearing the flag in finally keeps it from staying set when the popup task
                // throws or is cancelled, which would block every later opening.
                _sceneHolder.SetFeatureClosed(FeatureSceneType.TournamentEntry);
            }
        }

        private async Task<OperationResult<PostcardControllerResult>> OpenPopupAsync(ControllerBase controller, IViewContext viewContext, CityConnectionSettings connectionSettings)
        {
            // The entry controller is created under the calling controller, with no extra
            // arguments and an invisible overlay.
            var tournamentEntryResult = await _createControllerCommand.CreateAndAddControllerAsync<TournamentEntryController, TournamentControllerResult>(
                controller, null, null, viewContext, overlaySettings:OverlaySettings.InvisibleOverlay); 
                
            if (!tournamentEntryResult.IsCompleted)
            {
                return new OperationResult<PostcardControllerResult>();
            }
            
            // Only Play leads to LoadCity with the given connection settings; any other completed
            // result maps to Close.
            var result = tournamentEntryResult.Result == TournamentControllerResult.Play
                ? PostcardControllerResult.LoadCity(connectionSettings) : PostcardControllerResult.Close;
            
            return new OperationResult<PostcardControllerResult>(result);
        }
    }
}
