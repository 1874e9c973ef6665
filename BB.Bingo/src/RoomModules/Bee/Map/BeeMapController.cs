/*
 * Shows the bee map as a popup and completes with Unit.Nothing once the popup returns or cannot be
 * built. OnStart asks the views factory for the map view, passing the mini game model, the config
 * and whether the session city's BingoBeeBoost is active at that moment. While the popup is on
 * screen, map scroll events go to OnMapScroll, so the info widget follows scroll progress. The
 * controller owns the view and disposes it in OnStop.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomModules.Bee.Common;
using BB.Bingo.RoomModules.Bee.Common.Models;
using BB.Bingo.RoomModules.Bee.Map.Views;
using BB.Bingo.RoomModules.Bee.ScrollableMap.Models;
using BB.Commands;
using BB.Controllers;
using BB.Features.Boosts;
using BB.Features.Boosts.Models;
using BB.MonosyneExt;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using Core;
using Monosyne;

namespace BB.Bingo.RoomModules.Bee.Map
{
    internal class BeeMapController : ControllerWithResultBase<Unit>
    {
        private readonly IBeeViewsFactory _viewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IBoostsManager _boostsManager;
        private readonly IBingoSession _bingoSession;
        private readonly BeeMiniGameModel _miniGameModel;
        private readonly BeeConfig _config;

        /// <summary>
        /// Stays null when view creation is cancelled; OnStart checks for that before touching it.
        /// </summary>
        private IBeeMapPopupView _mapPopupView;

        public BeeMapController(
            IBeeViewsFactory viewsFactory,
            IBeeInfoProvider beeInfoProvider,
            IShowPopupCommand showPopupCommand,
            IBoostsManager boostsManager,
            IBingoSession bingoSession
        )
        {
            _viewsFactory = viewsFactory;
            _showPopupCommand = showPopupCommand;
            _boostsManager = boostsManager;
            _bingoSession = bingoSession;
            _miniGameModel = beeInfoProvider.MiniGameModel;
            _config = beeInfoProvider.Config;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Subscribes before showing and unsubscribes after the awaited popup returns, so scroll
        /// handling runs only while the popup is shown; both paths end in Complete.
        /// </summary>
        protected override async void OnStart()
        {
            await CreateMapViewAsync();
            
            // The controller may have been stopped during the await, or creation cancelled, which
            // leaves no view to show.
            if (IsControllerDead || _mapPopupView == null)
            {
                Complete(Unit.Nothing);
                return;
            }

            _mapPopupView.MapComponent.ScrollEvent += OnMapScroll;
            
            // Fades the screen behind the popup to the config's inactive overlay fade value.
            var popupShowingBehavior = new GenericShowingBehavior
            {
                ShowOptions = ShowingBehaviorOptions.ShouldFadeScreenTransitionWhileShowing,
                FadeSettings = new FadeSettings(_config.InactiveModeOverlayFadeValue)
            };

            await _showPopupCommand.ShowPopupAsync(this, _mapPopupView, popupShowingBehavior);
            
            _mapPopupView.MapComponent.ScrollEvent -= OnMapScroll;
            
            Complete(Unit.Nothing);
        }

        protected override void OnStop() => _mapPopupView.DisposeIfNotNull();

        protected override void OnDispose()
        {
        }

        private async Task CreateMapViewAsync()
        {
            OperationResult<IBeeMapPopupView> mapViewResult = await _viewsFactory
                .CreateMapViewAsync(
                    _miniGameModel, 
                    _config, 
                    _boostsManager.IsCityBoostActive(_bingoSession.City.Id, BoostType.BingoBeeBoost), 
                    StopToken);
            
            // On cancel the field stays null, which OnStart treats as nothing to show.
            if (mapViewResult.IsCancelled)
            {
                return;
            }

            _mapPopupView = mapViewResult.Result;
        }

        /// <summary>
        /// Hides the info widget once scroll progress reaches the big win value: with BigWinValue
        /// 10, Direct 10 or 12 hides it and Direct 9 restores the default state.
        /// </summary>
        private void OnMapScroll(BeeScrollableMapProgressModel model)
        {
            if (model.Direct >= _miniGameModel.BigWinValue)
            {
                _mapPopupView.InfoWidgetComponent.SetHiddenState();
            }
            else
            {
                _mapPopupView.InfoWidgetComponent.SetDefaultState();
            }
        }
    }
}
