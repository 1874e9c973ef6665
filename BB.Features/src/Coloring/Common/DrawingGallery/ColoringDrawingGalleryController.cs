/*
 * Shows a popup that pages through the drawings of a list of gallery users, loading one user's
 * gallery from the server at a time. On start, a flow runs these steps in order: fetch the active
 * user's gallery, build the popup, fill in the avatar, build the current drawing, set the switch
 * buttons and show the popup. After that flow returns, the controller completes. The next and
 * previous handlers move a drawing index within one user and a user index across the list, then
 * run a shorter flow under the same linked cancellation source. A failed load cancels that source
 * instead of throwing.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Coloring.Common.Communication.Services;
using BB.Features.Coloring.Common.DrawingGallery.Views;
using BB.Features.Coloring.Common.Drawing.Views;
using BB.Features.Coloring.Common.Models;
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.Coloring.Common.Resources;
using BB.Features.Coloring.Common.Utils;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.UI.ShowingBehavior;
using BB.Utils;
using Core.Utils;
using Monosyne;

namespace BB.Features.Coloring.Common.DrawingGallery
{
    internal class ColoringDrawingGalleryController : ControllerWithResultBase
    {
        /// <summary>
        /// Starting state: the users in paging order, and the index into Users of the user shown
        /// first. That index must be in range, because ActiveUser reads the array directly.
        /// </summary>
        public class Parameters
        {
            public readonly ColoringGalleryUserModel[] Users;
            public readonly int ActiveGalleryUserIndex;

            public Parameters(ColoringGalleryUserModel[] users, int activeGalleryUserIndex)
            {
                Users = users;
                ActiveGalleryUserIndex = activeGalleryUserIndex;
            }
        }

        private readonly IColoringViewFactory _coloringViewFactory;
        private readonly IColoringDataContext _coloringDataContext;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IErrorHandler _errorHandler;
        private readonly IColoringCommunicationService _coloringCommunicationService;
        private readonly IUserAvatarViewFactory _avatarViewFactory;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly IOverlayFactory _overlayFactory;

        private readonly ColoringGalleryUserModel[] _users;
        private IColoringDrawingGalleryPopupView _popupView;
        private ColoringPlayerGalleryModel _data;

        private int _activeUserIndex;
        /// <summary>
        /// Index into _data.Drawings. It is -1 when the active user has no drawings, as set in
        /// UpdateUserDataAsync.
        /// </summary>
        private int _activeDrawingIndex;
        /// <summary>
        /// Linked to StopToken, so the flow token is cancelled when the controller stops or when a
        /// load step cancels this source itself.
        /// </summary>
        private CancellationTokenSource _flowTokenSource;
        /// <summary>
        /// Both flags mirror the switch buttons. They are cleared while a switch is in progress and
        /// set again only by UpdateDrawingAvailability.
        /// </summary>
        private bool _isNextDrawingAvailable;
        private bool _isPreviousDrawingAvailable;

        public ColoringDrawingGalleryController(Parameters parameters, IColoringViewFactory coloringViewFactory, IColoringDataContext coloringDataContext, IShowPopupCommand showPopupCommand, IErrorHandler errorHandler, IColoringCommunicationService coloringCommunicationService, IUserAvatarViewFactory avatarViewFactory, IUserAvatarViewModelFactory avatarViewModelFactory, IOverlayFactory overlayFactory)
        {
            _users = parameters.Users;
            _activeUserIndex = parameters.ActiveGalleryUserIndex;
            _coloringViewFactory = coloringViewFactory;
            _coloringDataContext = coloringDataContext;
            _showPopupCommand = showPopupCommand;
            _errorHandler = errorHandler;
            _coloringCommunicationService = coloringCommunicationService;
            _avatarViewFactory = avatarViewFactory;
            _avatarViewModelFactory = avatarViewModelFactory;
            _overlayFactory = overlayFactory;
        }

        /// <summary>
        /// Throws if _activeUserIndex leaves the bounds of _users. The availability flags stop the
        /// handlers from stepping past either end.
        /// </summary>
        private ColoringGalleryUserModel ActiveUser { get { return _users[_activeUserIndex]; } }

        public override bool HasFastInitialization { get { return true; } }

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            _flowTokenSource = CancellationTokenSource.CreateLinkedTokenSource(StopToken);

            // The order matters: _data must be loaded before the drawing index is used, and the
            // popup must exist before the avatar and drawing are put into it. Passing true opens
            // the first user on their last drawing.
            await new Flow(_flowTokenSource.Token, nameof(ColoringDrawingGalleryController))
                .WithTask(() => UpdateUserDataAsync(true), nameof(UpdateUserDataAsync))
                .WithTask(CreateDrawingGalleryPopupViewAsync, nameof(CreateDrawingGalleryPopupViewAsync))
                .WithVoid(UpdateGalleryPopupView, nameof(UpdateGalleryPopupView))
                .WithTask(CreateDrawingViewAsync, nameof(CreateDrawingViewAsync))
                .WithVoid(UpdateDrawingAvailability)
                .WithTask(ShowDrawingGalleryPopupViewAsync, nameof(ShowDrawingGalleryPopupViewAsync))
                .Run();

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
            // The popup is null if the flow stopped before the view was created.
            if (_popupView != null)
            {
                DisposePopupView();
            }

            _flowTokenSource.Dispose();
        }

        protected override void OnDispose()
        {
        }

        private async Task UpdateUserDataAsync(bool isLastSubmit = false)
        {
            var command = await ColoringCommunicationUtils.ProcessApiCallAsync(this,
                _coloringCommunicationService.GetPlayerGalleryAsync(_coloringDataContext.ColoringId, ActiveUser.Id, ViewContext, StopToken));

            // A cancelled call leaves _data as it was. If the controller is still alive, the
            // failure is passed on by cancelling the flow source rather than by throwing.
            if (command.IsCancelled)
            {
                if (IsControllerDead)
                {
                    return;
                }

                _flowTokenSource.Cancel();
                return;
            }

            _data = command.Result;
            // The conditional applies to the whole || expression. With 4 drawings, isLastSubmit
            // true gives index 3 and false gives 0. An empty array gives -1, which
            // CreateDrawingViewAsync never uses as an index.
            _activeDrawingIndex = isLastSubmit || _data.Drawings.IsNullOrEmpty() ? _data.Drawings.Length - 1 : 0;
        }

        private async Task CreateDrawingGalleryPopupViewAsync()
        {
            var operationResult = await _coloringViewFactory.CreateDrawingGalleryPopupViewAsync(_coloringDataContext.ThemeId, StopToken);
            // The error popup is shown first. The flow is cancelled only if the controller is
            // still alive once that popup returns.
            if (operationResult.IsCancelled)
            {
                await LogAndShowResourcesLoadErrorPopupAsync("Failed to create DrawingGalleryView.");

                if (IsControllerDead)
                {
                    return;
                }

                _flowTokenSource.Cancel();
                return;
            }

            _popupView = operationResult.Result;
            _popupView.NextButtonClicked += OnNextButtonClicked;
            _popupView.PreviousButtonClicked += OnPreviousButtonClicked;
        }

        private void DisposePopupView()
        {
            // Handlers are detached before disposal, so the view no longer calls into this
            // controller.
            _popupView.NextButtonClicked -= OnNextButtonClicked;
            _popupView.PreviousButtonClicked -= OnPreviousButtonClicked;
            _popupView.Dispose();
        }

        private async Task CreateDrawingViewAsync()
        {
            // For an empty gallery this returns before SetBonusIndicator, so the indicator keeps
            // whatever HideDrawingAsync or the new popup left.
            if (_data.Drawings.IsNullOrEmpty())
            {
                _popupView.ShowEmptyDrawingMessage(ActiveUser.IsMe);
                return;
            }

            var activeDrawing = _data.Drawings[_activeDrawingIndex];
            var operationResult = await _coloringViewFactory.CreateDrawingViewAsync(activeDrawing.ThemeId, activeDrawing.Areas, StopToken);
            if (operationResult.IsCancelled)
            {
                await LogAndShowResourcesLoadErrorPopupAsync("Failed to create DrawingView.");

                if (IsControllerDead)
                {
                    return;
                }

                _flowTokenSource.Cancel();
                return;
            }

            _popupView.SetDrawing(operationResult.Result);
            _popupView.SetBonusIndicator(activeDrawing.IsBonus);
        }

        private void UpdateGalleryPopupView()
        {
            IUserAvatarView avatarView = _avatarViewFactory.Create(_popupView.AvatarSize);
            avatarView.ViewModel = _avatarViewModelFactory.Create(ActiveUser.AvatarModel, ActiveUser.FrameId);
            _popupView.SetAvatar(avatarView, ActiveUser.Name, ActiveUser.IsMe);
        }

        private async Task ShowDrawingGalleryPopupViewAsync()
        {
            using (var childViewContext = ViewContext.CreateChild())
            {
                await _showPopupCommand.ShowPopupAsync(_popupView, childViewContext, StopToken, ColoringPopupShowingBehavior.Default);
            }
        }

        private async void OnPreviousButtonClicked()
        {
            if (_isPreviousDrawingAvailable)
            {
                // Clearing both flags before the awaited update makes further clicks on either
                // button do nothing until the update flow ends with UpdateDrawingAvailability.
                _isPreviousDrawingAvailable = _isNextDrawingAvailable = false;

                // At the first drawing (index 0, or -1 for an empty gallery), the click moves to
                // the previous user. Passing isLastSubmit true opens that user on their last
                // drawing, so going back from drawing 0 of user 2 lands on the last drawing of
                // user 1.
                bool conditionSwitchUser = _activeDrawingIndex <= 0;
                if (conditionSwitchUser)
                {
                    _activeUserIndex--;
                }
                else
                {
                    _activeDrawingIndex--;
                }

                await UpdateGalleryAsync(conditionSwitchUser, true);
            }
        }

        private async void OnNextButtonClicked()
        {
            if (_isNextDrawingAvailable)
            {
                _isPreviousDrawingAvailable = _isNextDrawingAvailable = false;

                // At the last drawing, the click moves to the next user, whose gallery then opens
                // at drawing 0. An empty gallery also matches here, because -1 equals Length - 1.
                bool conditionSwitchUser = _activeDrawingIndex == _data.Drawings.Length - 1;
                if (conditionSwitchUser)
                {
                    _activeUserIndex++;
                }
                else
                {
                    _activeDrawingIndex++;
                }

                await UpdateGalleryAsync(conditionSwitchUser);
            }
        }

        private async Task UpdateGalleryAsync(bool conditionSwitchUser, bool isLastSubmit = false)
        {
            // The invisible overlay stays shown for the whole update flow and is disposed when the
            // flow returns.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.InvisibleOverlay))
            {
                // The reload and avatar steps are passed conditionSwitchUser. A move within one
                // user therefore only hides, rebuilds and shows the drawing.
                await new Flow(_flowTokenSource.Token, nameof(ColoringDrawingGalleryController) + "." + nameof(UpdateGalleryAsync))
                    .WithTask(HideDrawingAsync, nameof(HideDrawingAsync))
                    .WithTask(() => UpdateUserDataAsync(isLastSubmit), conditionSwitchUser, nameof(UpdateUserDataAsync))
                    .WithVoid(UpdateGalleryPopupView, conditionSwitchUser, nameof(UpdateGalleryPopupView))
                    .WithTask(CreateDrawingViewAsync, nameof(CreateDrawingViewAsync))
                    .WithVoid(UpdateDrawingAvailability)
                    .WithTask(_popupView.ShowDrawingAsync, nameof(_popupView.ShowDrawingAsync))
                    .Run();
            }
        }

        private Task HideDrawingAsync()
        {
            // Clearing the bonus indicator here matters for empty galleries, because
            // CreateDrawingViewAsync returns there before setting it again.
            _popupView.SetBonusIndicator(false);
            return _popupView.HideDrawingAsync();
        }

        private void UpdateDrawingAvailability()
        {
            // Previous is blocked only at the first drawing of the first user, and next only at
            // the last drawing of the last user. With 3 users, user index 2 and drawing index 3 of
            // 4, next is false and previous is true. An empty gallery (index -1, length 0) leaves
            // both depending on the user index alone.
            _isPreviousDrawingAvailable = _activeDrawingIndex > 0 || _activeUserIndex != 0;
            _isNextDrawingAvailable = _activeDrawingIndex != _data.Drawings.Length - 1 || _activeUserIndex != _users.Length - 1;

            _popupView.SetSwitchButtonsAvailability(_isNextDrawingAvailable, _isPreviousDrawingAvailable);
        }

        private async Task LogAndShowResourcesLoadErrorPopupAsync(string message)
        {
            // Callers check IsControllerDead again after awaiting this, because the controller can
            // stop while the error popup is open.
            if (IsControllerDead)
            {
                return;
            }

            using (var childViewContext = ViewContext.CreateChild())
            {
                await _errorHandler.HandleWithErrorPopupAsync(new ReportableError(Errors.ColoringLoadResourcesError, message), childViewContext, StopToken);
            }
        }
    }
}
