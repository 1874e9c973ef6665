/*
 * Loads the copy-ID view asynchronously when the controller starts, fills its label with the user
 * ID from Parameters and copies that ID to the clipboard whenever the view's copy button is
 * clicked. OnStart attaches the view to the Canvas and subscribes to its click event, OnStop
 * detaches both, and OnDispose releases the view. If the load is cancelled, _view is never
 * assigned, so OnStop and OnDispose must tolerate null.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Environment;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.User.CopyBingoId.Views;
using BB.MonosyneExt;
using Core;

namespace BB.Features.User.CopyBingoId
{
    public class CopyBingoIdController : ControllerBase
    {
        private readonly Parameters _parameters;
        private readonly IClipboard _clipboard;
        private readonly ICreateResourceCommand _createResourceCommand;
        private ICopyBingoIdView _view;

        public CopyBingoIdController(Parameters parameters, IClipboard clipboard, ICreateResourceCommand createResourceCommand)
        {
            _parameters = parameters;
            _clipboard = clipboard;
            _createResourceCommand = createResourceCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // On cancellation the method returns before _view is set, so nothing is subscribed or
            // added to the Canvas.
            var operationResult = await _createResourceCommand.ExecuteAsync<ICopyBingoIdView>("dynamic/features/user_profile/user_id_common/copy_id.object", DownloadSettings.Default, StopToken);
            if (operationResult.IsCancelled)
                return;

            _view = operationResult.Result;
            _view.IdLabelComponent.Setup(_parameters.UserId, _parameters.ShowCurrentUserIdLabel);
            _view.CopyButtonClicked += OnCopyButtonClicked;
            
            Canvas.AddChild(_view);
        }

        protected override void OnStop()
        {
            if (_view != null)
            {
                Canvas.RemoveChild(_view);
                _view.CopyButtonClicked -= OnCopyButtonClicked;
            }
        }

        protected override void OnDispose()
        {
           // OnStop does not clear _view, so this disposes the same instance that was removed.
           _view.DisposeIfNotNull();
        }        
        
        /// <summary>
        /// The value copied is the ID from Parameters, not the text shown in the view.
        /// </summary>
        private void OnCopyButtonClicked() => _clipboard.Set(_parameters.UserId);

        public class Parameters
        {
            public string UserId;
            public bool ShowCurrentUserIdLabel;
        }
    }
}
