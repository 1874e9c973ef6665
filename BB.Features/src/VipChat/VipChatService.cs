/*
 * Starts the chat window's SDK initialization when the initializer raises Initialized. It marks
 * itself initialized only after that asynchronous call succeeds. The constructor also catches up
 * when the initializer was already initialized before this service existed. Opening passes the
 * settings' activation colour along with the token, and unread message changes from the proxy are
 * re-raised unchanged. Dispose unsubscribes from both sources and cancels any initialization still
 * in flight.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ErrorHandling;
using BB.Features.ErrorHandling.ErrorReporter;
using BB.Features.VipChat.Infrastructure;
using BB.Features.VipChat.Models;
using BB.Features.VipChat.Settings;

namespace BB.Features.VipChat
{
    /// <summary>
    /// The VIP chat as the game sees it: once the initializer has initialized the chat for the
    /// session, the chat window (the proxy) is initialized and the service counts as initialized;
    /// it opens the window with the settings' activation colour and passes on its unread messages.
    /// </summary>
    internal sealed class VipChatService : IVipChatService, IDisposable
    {
        private readonly IVipChatProxy _proxy;
        private readonly IVipChatSettings _settings;
        private readonly IVipChatInitializationStateProvider _initialization;
        private readonly IErrorHandler _errorHandler;
        /// <summary>
        /// Cancelled in Dispose, so an initialization still running when the service is disposed
        /// never marks the service initialized.
        /// </summary>
        private readonly CancellationTokenSource _disposeTokenSource = new CancellationTokenSource();

        public VipChatService(IVipChatProxy proxy, IVipChatSettings settings,
            IVipChatInitializationStateProvider initialization, IErrorHandler errorHandler)
        {
            _proxy = proxy;
            _settings = settings;
            _initialization = initialization;
            _errorHandler = errorHandler;

            _proxy.UnreadMessagesStateChanged += OnUnreadMessagesStateChanged;
            _initialization.Initialized += OnInitializationRequested;
            // Covers an Initialized event that fired before this subscription existed.
            if (_initialization.IsInitialized)
            {
                OnInitializationRequested();
            }
        }

        public event Action Initialized = () => { };

        public event Action<UnreadMessagesContext> UnreadMessagesChanged = _ => { };

        /// <summary>
        /// Reads straight from the proxy, so it starts as a count of 0 and follows the proxy's last
        /// report.
        /// </summary>
        public UnreadMessagesContext UnreadMessages => _proxy.UnreadMessages;

        public bool IsInitialized { get; private set; }

        public bool IsOpened => _proxy.IsOpened;

        public Task OpenAsync(string accessToken, IReadOnlyDictionary<string, string> openingContext, CancellationToken cancellationToken)
        {
            return _proxy.OpenAsync(accessToken, openingContext, _settings.ActivationBackgroundColor, cancellationToken);
        }

        public void UpdateChatWindowBounds()
        {
            _proxy.UpdateBounds();
        }

        public void Dispose()
        {
            _proxy.UnreadMessagesStateChanged -= OnUnreadMessagesStateChanged;
            _initialization.Initialized -= OnInitializationRequested;
            _disposeTokenSource.Cancel();
            _disposeTokenSource.Dispose();
        }

        /// <summary>
        /// An async void event handler, so failures other than cancellation are reported through
        /// the error handler rather than thrown.
        /// </summary>
        private async void OnInitializationRequested()
        {
            // Skips the work once a previous run has completed. IsInitialized is set only after
            // the await, so the flag is not yet true while a run is in progress.
            if (IsInitialized)
                return;

            // The token is taken before awaiting, because reading Token from a disposed
            // CancellationTokenSource throws.
            var token = _disposeTokenSource.Token;
            try
            {
                await _proxy.InitializeAsync(token);
            }
            catch (Exception e) when (!(e is OperationCanceledException))
            {
                // Returns after reporting, so IsInitialized stays false and Initialized is not
                // raised.
                _errorHandler.Handle(new ReportableError(Errors.VipChatInitializationFailedError, "VIP chat initialization failed", e));
                return;
            }

            // A disposal that lands after a successful call still leaves the service
            // uninitialized.
            if (token.IsCancellationRequested)
                return;

            IsInitialized = true;
            Initialized();
        }

        private void OnUnreadMessagesStateChanged(UnreadMessagesContext context)
        {
            UnreadMessagesChanged(context);
        }
    }
}
