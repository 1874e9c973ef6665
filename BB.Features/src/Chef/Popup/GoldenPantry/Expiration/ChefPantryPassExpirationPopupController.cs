/*
 * Loads the pantry pass expiration popup for the current chef session, shows it and then completes
 * with Monosyne.Unit.Nothing. A spinner overlay covers only the download. After the download the
 * controller either gives up, when the load was cancelled or the controller died in the meantime,
 * or shows the popup through the view context. Each show gets a showing behavior made fresh for
 * that call. The loaded popup is kept in a field so that OnDispose can release it.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.Utils;
using Core;
using Monosyne.Content;

namespace BB.Features.Chef.Popup.GoldenPantry.Expiration
{
    internal class ChefPantryPassExpirationPopupController : ControllerWithResultBase
    {
        private readonly ChefSession _chefSession;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly Func<ChefShowingBehaviorFactory> _showingBehaviorFactory;

        private IChefPantryPassExpirationPopup _popup;

        public ChefPantryPassExpirationPopupController(
            ChefSession chefSession,
            IChefResourcesPathResolver pathResolver,
            ICreateResourceCommand createResourceCommand,
            IOverlayFactory overlayFactory,
            Func<ChefShowingBehaviorFactory> showingBehaviorFactory)
        {
            _chefSession = chefSession;
            _pathResolver = pathResolver;
            _createResourceCommand = createResourceCommand;
            _overlayFactory = overlayFactory;
            _showingBehaviorFactory = showingBehaviorFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            IOperationResult<IChefPantryPassExpirationPopup> result;
            // The overlay is disposed when the using block exits, so the spinner stays up only
            // while the resource is being created and not while the popup is shown.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                result = await _createResourceCommand.ExecuteAsync<IChefPantryPassExpirationPopup>(_pathResolver.GetPantryPassExpirationPopupPath(_chefSession.Id), DownloadSettings.WithHighPriority, StopToken);
            }

            // A result can finish loading after the controller died, so it is disposed when
            // completed rather than leaked. The controller still completes, so whatever waits on
            // its result is released.
            if (result.IsCancelled || IsControllerDead)
            {
                result.DisposeIfCompleted();
                Complete(Monosyne.Unit.Nothing);
                return;
            }

            _popup = result.Result;
            await ViewContext.ShowAsync<Monosyne.Unit>(_popup, StopToken, _showingBehaviorFactory().Create());
            // Completion waits for ShowAsync, so the controller's result arrives only after the
            // showing task ends.
            Complete(Monosyne.Unit.Nothing);
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
            // _popup stays null when OnStart returned early or never reached the assignment, so a
            // null-tolerant dispose is used.
            _popup.DisposeIfNotNull();
        }
    }
}
