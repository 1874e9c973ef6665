/*
 * Drives the header table for cities with stars. On initialization it puts the city title into the
 * header view and creates an overlay view. It then adds a StarsHeaderWidgetController child, which
 * receives the overlay and is placed in the header's stars placeholder. Start subscribes to the
 * stars button and attaches the overlay under the room layout's "stars_over_header" node, and stop
 * undoes both. A stars click opens the user inventory on the star marketplace tab for the current
 * city.
 */
using System;
using BB.Assets;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.Room.Modules.Features.CityTitle;
using BB.Bingo.RoomBasis.Header.Common;
using BB.Bingo.RoomBasis.Header.HeaderTable.Common;
using BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.ToNextCityPopup;
using BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.Views;
using BB.Commands;
using BB.Features.Inventory;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars
{
    internal class RegularHeaderTableWithStarsController : HeaderTableControllerBase<IHeaderWithStarsView>
    {
        private readonly IBingoRoomLayoutView _bingoRoomLayoutView;
        private readonly ICityTitleViewFactory _cityTitleViewFactory;
        private readonly IBingoSession _bingoSession;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IOpenUserInventoryCommand _openUserInventoryCommand;
        private readonly IUiFactory _uiFactory;
        
        /// <summary>
        /// This controller creates and disposes the overlay, and attaches and detaches it on start
        /// and stop. The child widget uses the same instance, passed to it through Parameters.
        /// </summary>
        private IHeaderWithStarsOverlayView _overlayView;

        public RegularHeaderTableWithStarsController(
            IHeaderViewsFactory headerViewsFactory,
            IBingoRoomLayoutView bingoRoomLayoutView,
            ICityTitleViewFactory cityTitleViewFactory,
            BingoEventAggregator eventAggregator,
            IBingoSession bingoSession,
            ICreateControllerCommand createControllerCommand,
            IOpenUserInventoryCommand openUserInventoryCommand,
            IUiFactory uiFactory)
            : base(headerViewsFactory, bingoRoomLayoutView, eventAggregator, bingoSession)
        {
            _bingoRoomLayoutView = bingoRoomLayoutView;
            _cityTitleViewFactory = cityTitleViewFactory;
            _bingoSession = bingoSession;
            _createControllerCommand = createControllerCommand;
            _openUserInventoryCommand = openUserInventoryCommand;
            _uiFactory = uiFactory;
        }
        
        protected override void OnInitialize()
        {
            base.OnInitialize();
            var cityTitleView = _cityTitleViewFactory.Create();
            HeaderView.SetTitleView(cityTitleView);
            
            _overlayView = _uiFactory.Create<IHeaderWithStarsOverlayView>(true);
            // The overlay reaches the widget through its Parameters object, and the header's stars
            // placeholder is passed as the last argument for the widget's placement.
            _createControllerCommand.CreateAndAddController<StarsHeaderWidgetController, StarsHeaderWidgetController.Parameters>(
                this, new StarsHeaderWidgetController.Parameters(_overlayView), null, null, HeaderView.StarsPlaceholder);
        }

        protected override void OnStart()
        {
            base.OnStart();
            HeaderView.StarsClicked += OnStarsClicked;

            // The room layout must contain a container with the id "stars_over_header"; the
            // overlay is appended as its last child on every start.
            var starsOverHeaderView = _bingoRoomLayoutView.GetNode<ContainerNode>("stars_over_header");
            starsOverHeaderView.AddChildAsLast(_overlayView);
        }

        protected override void OnStop()
        {
            // Stop undoes start in reverse order: the handler and overlay are removed before
            // base.OnStop, while start calls base.OnStart first.
            HeaderView.StarsClicked -= OnStarsClicked;
            
            var starsOverHeaderView = _bingoRoomLayoutView.GetNode<ContainerNode>("stars_over_header");
            starsOverHeaderView.RemoveChild(_overlayView);
            
            base.OnStop();
        }

        protected override void OnDispose()
        {
            // The overlay is disposed here because this controller created it through the UI
            // factory.
            _overlayView.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Because it is an event handler this is async void, so nothing awaits it. It opens the
        /// inventory on the StarMarketplace tab for the session's current city id.
        /// </summary>
        private async void OnStarsClicked()
        {
            await _openUserInventoryCommand.ExecuteAsync(this, InventoryTab.StarMarketplace, _bingoSession.City.Id);
        }
    }
}
