/*
 * Shows the collection pass confirmation popup for one collection item and completes with the
 * button the user picked, or cancels. OnStart creates the popup from the resolved path, sets the
 * duplicate text when the item is already owned, shows it and waits for its result. While it runs
 * the controller listens to the manager's pass count and disables the use button once no passes
 * remain.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.CollectionPass.Common;
using BB.Features.CollectionPass.ConfirmationPopup.Popup;
using BB.Features.Inventory.CollectionItems.Models;
using BB.Features.Utils.Showing;
using BB.MonosyneExt;
using BB.Utils;
using BB.UI.ShowingBehavior;
using Core;
using Monosyne;

namespace BB.Features.CollectionPass.ConfirmationPopup
{
    public class CollectionPassConfirmationController :
        ControllerWithResultBase<CollectionPassConfirmationPopupResult>
    {
        private readonly IShowPopupCommand _showPopupCommand;

        private readonly ICollectionPassPathResolver _pathResolver;

        private readonly Parameters _parameters;

        private readonly ICollectionPassManager _collectionPassManager;

        private readonly IShowingBehavior _showingBehavior;

        private ICollectionPassConfirmationPopup _popup;

        public CollectionPassConfirmationController(Parameters parameters,
            IShowPopupCommand showPopupCommand,
            ICollectionPassPathResolver pathResolver,
            ICollectionPassManager collectionPassManager,
            ShowingBehaviorFactory showingBehaviorFactory)
        {
            _parameters = parameters;
            _showPopupCommand = showPopupCommand;
            _pathResolver = pathResolver;
            _collectionPassManager = collectionPassManager;
            // One showing behavior per controller, created when the controller is constructed.
            _showingBehavior = showingBehaviorFactory.Create();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // Subscribed before the popup exists; the handler checks _popup for null because a
            // count change can arrive while it is still loading.
            _collectionPassManager.PassCountChanged += OnCollectionPassCountChanged;

            var popupOperation = await CreatePopupAsync();

            if (popupOperation.IsCancelled || IsControllerDead)
            {
                // _popup is not set yet, so OnDispose would not see this popup; it has to be
                // disposed here.
                popupOperation.DisposeIfCompleted();
                Cancel();
                return;
            }

            _popup = popupOperation.Result;
            SetupPopup(_popup);

            // Completes with UseNow or Cancel once the popup closes; StopToken can cancel the
            // wait.
            var operation = await ShowPopupAsync();

            if (operation.IsCancelled || IsControllerDead)
            {
                Cancel();
                return;
            }

            Complete(operation.Result);
        }

        protected override void OnStop()
        {
            _collectionPassManager.PassCountChanged -= OnCollectionPassCountChanged;
        }

        protected override void OnDispose()
        {
            // _popup stays null when creation was cancelled or the popup never got as far as being
            // assigned.
            _popup.DisposeIfNotNull();
        }

        private void OnCollectionPassCountChanged(int actualCount, int _)
        {
            // Only the drop to zero matters, e.g. with the last pass used elsewhere the count goes
            // to 0 and the use button is disabled.
            if (actualCount == 0 && _popup != null)
            {
                _popup.DisableUseButton();
            }
        }

        private void SetupPopup(ICollectionPassConfirmationPopup popup)
        {
            // An ItemAmount of 1 or more means the item is already owned, so the popup shows the
            // duplicate text.
            if (_parameters.CollectionItemViewModel.ItemAmount > 0)
            {
                popup.SetDuplicateText();
            }
        }

        private Task<OperationResult<CollectionPassConfirmationPopupResult>> ShowPopupAsync()
        {
            return _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken, _showingBehavior);
        }

        private Task<OperationResult<ICollectionPassConfirmationPopup>> CreatePopupAsync()
        {
            return _showPopupCommand.CreatePopupAsync<ICollectionPassConfirmationPopup,
                CollectionPassConfirmationPopupResult>(_pathResolver.ResolveConfirmationPopupViewPath(), ViewContext,
                StopToken);
        }

        /// <summary>
        /// Carries the collection item the confirmation is about.
        /// </summary>
        public class Parameters
        {
            public readonly CollectionItemViewModel CollectionItemViewModel;

            public Parameters(CollectionItemViewModel collectionItemViewModel)
            {
                CollectionItemViewModel = collectionItemViewModel;
            }
        }
    }
}
