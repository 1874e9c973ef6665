/*
 * Loads a wrapper view for the pre-game event widget, places it in the room layout and keeps its
 * look in step with the event widget's lock state. InitializeAsync must finish before Placeholder
 * or Dispose is used, because both read _wrappedView. InitializeAsync creates the view through the
 * resource command at the path from the path resolver. It attaches the view over the purchase
 * bundles' card-selection rack and subscribes to the state holder's Unlocking event. When
 * unlocking is signalled, the presenter plays the view's unlocking animation and only then tells
 * the state holder the widget is unlocked.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Layout;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper.Views;
using BB.Features.PreGameRack;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper
{
    internal class PreGameRackEventWidgetWrapPresenter : IPreGameRackEventWidgetWrapPresenter
    {
        #region Fields

        private readonly IPreGameRackPathResolver _pathResolver;
        private readonly IPreGameRackEventWidgetStateHolder _eventWidgetStateHolder;
        private readonly ICreateResourceCommand _command;
        private readonly IBingoRoomLayoutView _roomLayoutView;

        private IPreGameRackEventWidgetWrapView _wrappedView;

        #endregion

        #region Constructors

        public PreGameRackEventWidgetWrapPresenter(IPreGameRackPathResolver pathResolver,
            IPreGameRackEventWidgetStateHolder eventWidgetStateHolder,
            ICreateResourceCommand command,
            IBingoRoomLayoutView roomLayoutView)
        {
            _pathResolver = pathResolver;
            _eventWidgetStateHolder = eventWidgetStateHolder;
            _command = command;
            _roomLayoutView = roomLayoutView;
        }

        #endregion

        #region Properties

        /// <summary>
        /// True once CreateViewAsync has stored a loaded view; it stays false if loading was
        /// cancelled.
        /// </summary>
        public bool IsInitialized => _wrappedView != null;

        /// <summary>
        /// Container other code fills with the actual event widget; valid only after a successful
        /// InitializeAsync.
        /// </summary>
        public ContainerNode Placeholder => _wrappedView.WidgetPlaceholder;

        #endregion

        #region Methods

        public async Task InitializeAsync(CancellationToken token)
        {
            await CreateViewAsync(token);

            // A cancelled load leaves no view, so the presenter neither subscribes nor touches the
            // view in that case.
            if (!IsInitialized || token.IsCancellationRequested)
            {
                return;
            }

            _eventWidgetStateHolder.Unlocking += OnUnlocking;

            // Locked state is applied only once here; later changes arrive through the Unlocking
            // event.
            if (_eventWidgetStateHolder.IsLocked)
            {
                _wrappedView.SetLocked();
            }
        }

        public void Dispose()
        {
            _wrappedView.RemoveFromParentSafe();
            _eventWidgetStateHolder.Unlocking -= OnUnlocking;
        }

        /// <summary>
        /// The state holder is marked unlocked only after the animation has finished, so the unlock
        /// is not recorded before the view has shown it.
        /// </summary>
        private async void OnUnlocking()
        {
            await _wrappedView.PlayUnlockingAnimationAsync();
            _eventWidgetStateHolder.SetUnlocked();
        }

        private async Task CreateViewAsync(CancellationToken token)
        {
            var command = await _command.ExecuteAsync<IPreGameRackEventWidgetWrapView>(_pathResolver.ResolvePreRoundWidgetWrapperPath(), DownloadSettings.Default, token);

            // If loading was cancelled, the command's result is released when it did complete,
            // because it will not be attached or stored.
            if (command.IsCancelled || token.IsCancellationRequested)
            {
                command.DisposeIfCompleted();
                return;
            }

            _wrappedView = command.Result;
            // The view goes into the over-card-selection rack placeholder of the purchase bundles
            // view, so that part of the layout must exist by now.
            _roomLayoutView.GetPurchaseBundlesView().GetOverCardSelectionRackPlaceholder().AddChild(_wrappedView);
        }

        #endregion
    }
}
