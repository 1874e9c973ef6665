/*
 * Runs the shared lifecycle of a controller that shows the login mode popup and finishes with a
 * Unit result. Start creates the popup and stops early if the controller died or creation was
 * cancelled. Otherwise it subscribes to mode selection and lets the subclass configure the
 * options, then shows the popup and waits for it to close. Subclasses supply the configuration and
 * the reaction to a selected mode; Stop unsubscribes and disposes the popup.
 */
using System;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Login.Views;
using BB.Utils;
using Core;
using EventStream;
using RemoteResources;

namespace BB.Features.Login
{
    public class LoginModePopupControllerParameters
    {
        public readonly LoginData LoginData;

        public LoginModePopupControllerParameters(
            LoginData loginData)
        {
            LoginData = loginData;
        }
    }

    public class LoginModePopupCloseEvent : IEvent
    {
        /// <summary>
        /// One shared instance is dispatched each time, as the event class declares no instance
        /// state.
        /// </summary>
        public static readonly IEvent Default = new LoginModePopupCloseEvent();
    }

    public abstract class LoginModePopupControllerBase : ControllerWithResultBase
    {
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IEventStream _eventStream;

        protected LoginModePopupControllerBase(
            LoginModePopupControllerParameters parameters,
            IShowPopupCommand showPopupCommand,
            IEventStream eventStream)
        {
            LoginData = parameters.LoginData;
            _showPopupCommand = showPopupCommand;
            _eventStream = eventStream;
        }

        public override bool HasFastInitialization => true;

        protected LoginData LoginData { get; }
        protected ILoginModePopup Popup { get; private set; }

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var popupOperation = await _showPopupCommand.CreatePopupAsync<ILoginModePopup, Monosyne.Unit>(ViewContext, StopToken);
            if (IsControllerDead || popupOperation.IsCancelled)
            {
                // A popup may already exist when the controller died during creation, so it is
                // disposed here rather than left alive.
                popupOperation.DisposeIfCompleted();
                Cancel();
                return;
            }
            
            Popup = popupOperation.Result;
            Popup.LoginModeSelected += OnLoginModeSelected;
            
            // Configuration runs after subscribing and before showing, so the subclass sets
            // visible options before the user sees the popup.
            ConfigureLoginModePopup();

            if (LoginData.Source == LoginSource.LoginScreen)
            {
                _eventStream.SendAsync(GeneratedEvents.CONNECT_POPUP_IMPRESSION((float)Time.SinceAppStart.TotalSeconds));
            }
            
            var popupResult = await _showPopupCommand.ShowPopupAsync(this, Popup, null);
            if (IsControllerAlive)
            {
                // The close event bubbles up before the result is set, so parents hear of the
                // close whether the popup completed or was cancelled.
                DispatchBubblingEvent(LoginModePopupCloseEvent.Default);

                if (popupResult.IsCompleted)
                    Complete(Monosyne.Unit.Nothing);
                else
                    Cancel();
            }
            else
            {
                Cancel();
            }
        }

        protected override void OnStop()
        {
            // Popup stays null when creation failed or Start never reached it, leaving nothing to
            // release.
            if (Popup == null) return;

            Popup.LoginModeSelected -= OnLoginModeSelected;
            Popup.Dispose();
            Popup = null;
        }

        protected override void OnDispose()
        {
        }

        protected abstract void ConfigureLoginModePopup();
        protected abstract void OnLoginModeSelected(LoginMode loginMode);
    }
}
