/*
 * Wraps a single WebChatClient that lives as long as the proxy. InitializeAsync builds the SDK
 * configuration from the settings, OpenAsync and Close drive the chat window, and UpdateBounds
 * asks the SDK to refit it. Each unread count the client reports is wrapped in a new
 * UnreadMessagesContext, stored, and then republished.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.VipChat.Models;
using BB.Features.VipChat.Settings;
using WebChat;

namespace BB.Features.VipChat.Infrastructure
{
    /// <summary>
    /// The VIP chat window over the web chat SDK: initialized with the settings' hosts, studio,
    /// language and query parameters, opened with the player's access token, and keeping the unread
    /// messages state the SDK last reported.
    /// </summary>
    internal sealed class VipChatProxy : IVipChatProxy
    {
        private readonly IVipChatSettings _settings;
        /// <summary>
        /// Created together with the proxy, so every call on this proxy goes to the same client
        /// instance.
        /// </summary>
        private readonly WebChatClient _client = new WebChatClient();

        public VipChatProxy(IVipChatSettings settings)
        {
            _settings = settings;
            _client.UnreadMessagesCountChanged += OnUnreadMessagesCountChanged;
        }

        public bool IsOpened => _client.IsWindowOpened;

        /// <summary>
        /// Starts with a count of 0, so readers get a context before the client has reported
        /// anything.
        /// </summary>
        public UnreadMessagesContext UnreadMessages { get; private set; } = new UnreadMessagesContext(0);

        public event Action<UnreadMessagesContext> UnreadMessagesStateChanged = _ => { };

        public Task InitializeAsync(CancellationToken cancellationToken)
        {
            // The settings properties are read at this moment, and the config-backed ones look up
            // the dynamic config on each access, so later config changes affect only later
            // initializations.
            var configuration = new WebChatConfiguration
            {
                BaseUrl = _settings.BaseUrl,
                HostUrl = _settings.HostUrl,
                WebSocketHost = _settings.WebSocketHost,
                FileUploadHost = _settings.FileUploadHost,
                StudioId = _settings.StudioId,
                Language = _settings.Language,
                IsGatewayEnabled = _settings.IsGatewayEnabled,
                QueryParams = _settings.QueryParams
            };
            return _client.InitializeAsync(configuration, cancellationToken);
        }

        public Task OpenAsync(string accessToken, IReadOnlyDictionary<string, string> openingContext,
            string activationBackgroundColor, CancellationToken cancellationToken)
        {
            return _client.OpenWindowAsync(accessToken, openingContext, activationBackgroundColor, cancellationToken);
        }

        public void Close()
        {
            _client.CloseWindow();
        }

        public void UpdateBounds()
        {
            _client.UpdateWindowBounds();
        }

        private void OnUnreadMessagesCountChanged(int count)
        {
            // Stored before raising the event, so handlers that read UnreadMessages already see
            // the new count.
            UnreadMessages = new UnreadMessagesContext(count);
            UnreadMessagesStateChanged(UnreadMessages);
        }
    }
}
