/*
 * Shows a pre-round tournament widget while the controller is running. OnStart subscribes to
 * card-buying events and loads the widget view from the resolved path. If the load completes, it
 * fills the view from the current tournament info, adds it to the canvas and listens for clicks.
 * Buying cards hides the widget, and a click opens the tournament for the current tournament id
 * and city id. OnStop reverses the subscription and removes, disposes and clears the view.
 */
using Monosyne.Components;
using System;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.RoomModules.PlayerTournament.BffWidget.Views;
using BB.Bingo.RoomModules.PlayerTournament.Common;
using BB.Controllers;
using BB.Features.PlayerTournament.Analytics;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.PlayerTournament.Commands;
using BB.Assets;
using BB.Bingo.Common.Session;

namespace BB.Bingo.RoomModules.PlayerTournament.BffWidget
{
    internal class PlayerTournamentPreRoundBffWidgetController : ControllerBase
    {
        private readonly BingoEventAggregator _eventAggregator;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IPlayerTournamentPathResolver _playerTournamentPathResolver;
        private readonly IPlayerTournamentInfoProvider _playerTournamentInfoProvider;
        private readonly IOpenTournamentCommand _openTournamentCommand;
        private readonly IBingoSession _bingoSession;

        /// <summary>
        /// Null until the load in OnStart completes and again after OnStop; OnCardsBuying and
        /// OnStop both check for null.
        /// </summary>
        private IPlayerTournamentPreRoundBffWidgetView _widget;

        public PlayerTournamentPreRoundBffWidgetController(
            BingoEventAggregator eventAggregator,
            ICreateResourceCommand createResourceCommand,
            IPlayerTournamentPathResolver playerTournamentPathResolver,
            IPlayerTournamentInfoProvider playerTournamentInfoProvider,
            IOpenTournamentCommand openTournamentCommand,
            IBingoSession bingoSession)
        {
            _eventAggregator = eventAggregator;
            _createResourceCommand = createResourceCommand;
            _playerTournamentPathResolver = playerTournamentPathResolver;
            _playerTournamentInfoProvider = playerTournamentInfoProvider;
            _openTournamentCommand = openTournamentCommand;
            _bingoSession = bingoSession;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize() { }

        protected override async void OnStart()
        {
            // The subscription is made before the await, so a purchase during loading finds
            // _widget still null and is ignored by OnCardsBuying.
            _eventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
            var widgetResult = await _createResourceCommand.ExecuteAsync<IPlayerTournamentPreRoundBffWidgetView>(
                _playerTournamentPathResolver.GetPreRoundBffWidgetPath(), DownloadSettings.Default, ViewContext, StopToken);
            // If the load does not complete (for example because StopToken was cancelled), nothing
            // is shown and _widget stays null, so OnStop skips the view cleanup.
            if (widgetResult.IsCompleted)
            {
                _widget = widgetResult.Result;
                // The view is filled with data before it is added to the canvas and before the
                // click handler is attached.
                UpdateWidget();
                Canvas.AddChild(_widget);
                _widget.Clicked += OnWidgetClicked;
            }
        }

        protected override void OnStop()
        {
            _eventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
            if (_widget != null)
            {
                _widget.Clicked -= OnWidgetClicked;
                // After removal and disposal the field is nulled, so a later purchase or a second
                // stop does not touch a disposed view.
                Canvas.RemoveChild(_widget, ComponentRemoveMode.DisposeSafe);
                _widget.Dispose();
                _widget = null;
            }
        }

        protected override void OnDispose() { }

        /// <summary>
        /// cardsCount is ignored; a purchase of any size hides the widget.
        /// </summary>
        private void OnCardsBuying(int cardsCount)
        {
            _widget?.HideWidget();
        }

        private void UpdateWidget()
        {
            var tournamentInfoModel = _playerTournamentInfoProvider.InfoModel;
            if (tournamentInfoModel.IsParticipant)
            {
                _widget.SetRank(tournamentInfoModel.Rank);
            }
            else
            {
                // Passes the remaining points unchanged, for example a threshold of 100 and a
                // total of 70 gives SetCollectMore(30); a total above the threshold gives a
                // negative value.
                _widget.SetCollectMore(tournamentInfoModel.Threshold - tournamentInfoModel.TotalPoints);
            }

            // Without an expiry value the view's expire time is not set.
            if (tournamentInfoModel.ExpireTime.HasValue)
            {
                _widget.SetExpireTime(tournamentInfoModel.ExpireTime.Value);
            }
        }
        
        private async void OnWidgetClicked()
        {
            // InfoModel is read at click time, so the tournament id reflects the provider's
            // current model, not the one used when the widget was filled.
            await _openTournamentCommand.ExecuteAsync(this, _playerTournamentInfoProvider.InfoModel.TournamentId, _bingoSession.City.Id, OpenPlayerTournamentSource.PreRoundButton, ViewContext);
        }
    }
}
