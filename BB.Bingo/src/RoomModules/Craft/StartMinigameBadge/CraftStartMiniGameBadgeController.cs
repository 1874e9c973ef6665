/*
 * Shows the start-minigame badge for the Craft event and keeps it current. OnStart creates the
 * badge container view asynchronously, adds it to the canvas and starts the countdown when the
 * event has an end date. It then shows the current craft and market symbol balances and subscribes
 * to clicks and balance updates. OnStop undoes all of that. A click opens the symbols-investment
 * save-up game for this Craft event's id, with the room's background music stopped while it runs.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Sounds;
using BB.Bingo.RoomModules.Craft.Common;
using BB.Bingo.RoomModules.Craft.StartMinigameBadge.Views;
using BB.Controllers;
using BB.Features.Craft.Common;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Commands;
using System;

namespace BB.Bingo.RoomModules.Craft.StartMinigameBadge
{
    internal class CraftStartMiniGameBadgeController : ControllerBase
    {
        private readonly ICraftViewsFactory _craftViewsFactory;
        private readonly ICraftInfoProvider _craftInfoProvider;
        private readonly IOpenSaveUpGameCommand _openSaveUpGameCommand;
        private readonly IBingoRoomSoundsPlayer _bingoRoomSoundsPlayer;
        private readonly ICraftDataProvider _craftDataProvider;
        /// <summary>
        /// Null until the view arrives in OnStart and again after OnStop. The balance handlers
        /// dereference it, and they are subscribed only while it is set.
        /// </summary>
        private ICraftStartMiniGameContainerView _badgeContainerView;

        public CraftStartMiniGameBadgeController(
            ICraftViewsFactory craftViewsFactory,
            ICraftInfoProvider craftInfoProvider,
            IOpenSaveUpGameCommand openSaveUpGameCommand, 
            IBingoRoomSoundsPlayer bingoRoomSoundsPlayer,
            ICraftDataProvider craftDataProvider)
        {
            _craftViewsFactory = craftViewsFactory;
            _craftInfoProvider = craftInfoProvider;
            _openSaveUpGameCommand = openSaveUpGameCommand;
            _bingoRoomSoundsPlayer = bingoRoomSoundsPlayer;
            _craftDataProvider = craftDataProvider;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var viewResult = await _craftViewsFactory.CreateStartMiniGameBadgeViewAsync(StopToken);

            // Only a completed view result is used; any other result leaves this controller
            // without a view.
            if (viewResult.IsCompleted)
            {
                // OnStart is async void, so the view can arrive after the controller stopped.
                // OnStop did nothing then because the field was still null, which is why a late
                // view is disposed here.
                if (IsControllerDead)
                {
                    viewResult.Result.Dispose();
                    return;
                }
                
                _badgeContainerView = viewResult.Result;

                Canvas.AddChild(_badgeContainerView);

                if (_craftInfoProvider.InfoModel.EndDateTime.HasValue)
                {
                    _badgeContainerView.BadgeView.TimerComponent.StartTimer(_craftInfoProvider.InfoModel.EndDateTime.Value);
                }

                _badgeContainerView.BadgeView.Clicked += OnStartMinigameBadgeClicked;
                // The handlers are attached before the initial values are set, so the setters
                // below show the provider's current balances and later events overwrite them.
                _craftDataProvider.SymbolsBalanceUpdated += OnCraftSymbolsBalanceChanged;
                _craftDataProvider.MarketSymbolsBalanceUpdated += OnMarketCurrencyBalanceChanged;
                _badgeContainerView.BadgeView.SetCraftSymbols(_craftInfoProvider.RoundModel.CurrentSymbolsBalance);
                _badgeContainerView.BadgeView.SetMarketCurrencySymbols(_craftInfoProvider.RoundModel.CurrentMarketSymbolsBalance);
            }
        }

        protected override void OnStop()
        {
            // The null check covers a stop that happens before the view arrived or after a failed
            // request.
            if (_badgeContainerView != null)
            {
                _badgeContainerView.BadgeView.Clicked -= OnStartMinigameBadgeClicked;
                _craftDataProvider.SymbolsBalanceUpdated -= OnCraftSymbolsBalanceChanged;
                _craftDataProvider.MarketSymbolsBalanceUpdated -= OnMarketCurrencyBalanceChanged;
                // The view is removed from the canvas before disposal, and the field is cleared so
                // that a second OnStop finds no view.
                Canvas.RemoveChild(_badgeContainerView);
                _badgeContainerView.Dispose();
                _badgeContainerView = null;
            }
        }

        protected override void OnDispose()
        {
        }

        private void OnCraftSymbolsBalanceChanged(int balance)
        {
            _badgeContainerView.BadgeView.SetCraftSymbols(balance);
        }

        private void OnMarketCurrencyBalanceChanged(int balance)
        {
            _badgeContainerView.BadgeView.SetMarketCurrencySymbols(balance);
        }

        private async void OnStartMinigameBadgeClicked()
        {
            // The handle from StopRoomBackMusicModal is held while the save-up game command runs,
            // and disposed when the command finishes or throws.
            using (_bingoRoomSoundsPlayer.StopRoomBackMusicModal())
            {
                await _openSaveUpGameCommand.ExecuteAsync(this,
                    SaveUpGameType.SymbolsInvestment,
                    new SaveUpData(_craftInfoProvider.InfoModel.Id),
                    SaveUpGameSource.BingoRoom,
                    ViewContext,
                    StopToken
                );
            }
        }
    }
}
