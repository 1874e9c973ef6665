/*
 * Shows the passport inventory popup: it downloads the popup view under a spinner, activates a
 * starting tab, shows the popup and completes with Unit once the popup closes. The two tabs,
 * postcards and collection items, are each built through the controller factory from the CityId in
 * the shared Parameters and placed into the view's Placeholder. Events from the tab controllers
 * switch tabs, and a collection-items event first rewrites that shared CityId. Tab building reads
 * _view, so no tab can be activated until the loaded view has been assigned.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Controllers.MultiTab;
using BB.Features.Passport.Popups.Inventory.CityCollectionItems;
using BB.Features.Passport.Popups.Inventory.CityPostcards;
using BB.Features.Passport.Popups.Inventory.Events;
using BB.Features.Passport.Popups.Inventory.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;
using Core.Utils;
using System;
using System.Threading.Tasks;
using XLog;

namespace BB.Features.Passport.Popups.Inventory
{
    public class InventoryController : MultiTabControllerWithResultBase<InventoryTab>
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("InventoryController");

        private readonly IOverlayFactory _overlayFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IControllerFactory _controllerFactory;
        /// <summary>
        /// The caller's object is stored by reference, so when HandleEvent writes CityId the
        /// caller's instance changes as well.
        /// </summary>
        private readonly Parameters _parameters;
        /// <summary>
        /// Stays null until the download succeeds; GetControllerBuilder dereferences its
        /// Placeholder.
        /// </summary>
        private IPassportInventoryPopup _view;

        public InventoryController
        (
            IOverlayFactory overlayFactory,
            ICreateResourceCommand createResourceCommand,
            IShowPopupCommand showPopupCommand,
            IControllerFactory controllerFactory,
            Parameters parameters)
            : base(new InventoryTabConfigurationsProvider())
        {
            _overlayFactory = overlayFactory;
            _createResourceCommand = createResourceCommand;
            _showPopupCommand = showPopupCommand;
            _controllerFactory = controllerFactory;
            _parameters = parameters;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        /// <summary>
        /// Async void: exceptions are not returned to any caller, and cancellation only happens
        /// through the explicit check below.
        /// </summary>
        protected override async void OnStart()
        {
            var viewLoadResult = await LoadViewAsync();

            // A cancelled download ends the popup before any tab is built, so _view remains null
            // here.
            if (viewLoadResult.IsCancelled)
            {
                Log.Error("Inventory resources download failed.");
                // Cancel is called instead of Complete, so no Unit result is produced on this
                // path.
                Cancel();
                return;
            }

            _view = viewLoadResult.Result;

            // ShouldShowDetails opens straight onto the collection-items tab for the CityId given.
            var tab = _parameters.ShouldShowDetails ? InventoryTab.CollectionItems : InventoryTab.Postcards;

            // Must follow the assignment of _view above, because building the tab controller reads
            // _view.Placeholder.
            await ActivateTabAsync(tab);

            // Completes only after the popup is closed, since the awaited show ends then.
            await _showPopupCommand.ShowPopupAsync(_view, ViewContext, StopToken);

            // The popup returns no value, so the result is Monosyne.Unit.Nothing.
            Complete(Monosyne.Unit.Nothing);
        }

        protected override void OnStop()
        {
            // The view is absent when the load was cancelled, so there is nothing to dispose then.
            _view?.Dispose();
        }

        protected override void OnDisposeInternal()
        {
        }

        /// <summary>
        /// CityId is read from _parameters at build time, so a CityId written by HandleEvent is the
        /// one the next builder receives; both tabs share ViewContext and the same Placeholder.
        /// </summary>
        protected override IControllerBuilder GetControllerBuilder(InventoryTab tabKey, bool isInitial)
        {
            switch (tabKey)
            {
                case InventoryTab.Undefined:
                    // Undefined is not a real tab and has no controller to build.
                    throw new InvalidOperationException();
                case InventoryTab.Postcards:
                    var cityPostcardsParameters = new CityPostcardsController.Parameters
                    {
                        CityId = _parameters.CityId
                    };

                    return _controllerFactory.CreateEx<CityPostcardsController, CityPostcardsController.Parameters>(cityPostcardsParameters)
                        .WithContext(ViewContext)
                        .WithCanvas(_view.Placeholder);
                case InventoryTab.CollectionItems:
                    var cityCollectionItemsParameters = new CityCollectionItemsController.Parameters
                    {
                        CityId = _parameters.CityId
                    };

                    return _controllerFactory.CreateEx<CityCollectionItemsController, CityCollectionItemsController.Parameters>(cityCollectionItemsParameters)
                        .WithContext(ViewContext)
                        .WithCanvas(_view.Placeholder);
                default: throw new ArgumentOutOfRangeException(nameof(tabKey), tabKey, null);
            }
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                case CityPostcardsEvent _:
                    // HandleEvent is synchronous, so the activation task is not awaited;
                    // AvoidUnobserved is applied to it instead, and returning true marks the event
                    // handled.
                    ActivateTabAsync(InventoryTab.Postcards).AvoidUnobserved();
                    return true;

                case CityCollectionItemsEvent cityCollectionItemsEvent:
                    // Updates the shared parameters first, so the collection-items tab controller
                    // is built for the new city.
                    _parameters.CityId = cityCollectionItemsEvent.CityId;
                    ActivateTabAsync(InventoryTab.CollectionItems).AvoidUnobserved();
                    return true;

                default:
                    // Events of any other type are passed on to the base handling.
                    return base.HandleEvent(e);
            }
        }

        private async Task<OperationResult<IPassportInventoryPopup>> LoadViewAsync()
        {
            // The spinner overlay stays up only while the resource is downloading.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                // Returning inside the using block still disposes the overlay once the awaited
                // download ends, including when it throws.
                return await _createResourceCommand.ExecuteAsync<IPassportInventoryPopup>(DownloadSettings.Default, StopToken);
            }
        }

        /// <summary>
        /// CityId selects the city for both tabs, and ShouldShowDetails chooses the starting tab;
        /// both fields are mutable.
        /// </summary>
        public class Parameters
        {
            public int CityId;
            public bool ShouldShowDetails;
        }
    }
}
