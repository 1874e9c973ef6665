// Stand-in for the web chat SDK the VIP chat embeds in its window (plain stand-in): there is no device web view and no network here, so a chat window opens with no page and no chat session, no message ever arrives and the unread count stays 0.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace WebChat
{
    /// <summary>Where the chat is served from and for whom: hosts, studio, language and extra query parameters.</summary>
    public sealed class WebChatConfiguration
    {
        public string BaseUrl;
        public string HostUrl;
        public string WebSocketHost;
        public string FileUploadHost;
        public string StudioId;
        public string Language;
        public bool IsGatewayEnabled;
        public IReadOnlyDictionary<string, string> QueryParams;
    }

    /// <summary>
    /// The chat client: initialized once with its configuration, it opens the chat window with the
    /// player's access token and reports the count of unread messages.
    /// </summary>
    public sealed class WebChatClient
    {
        private WebChatConfiguration _configuration;

        /// <summary>Raised with the new count of unread messages; no message arrives here.</summary>
        public event Action<int> UnreadMessagesCountChanged = _ => { };

        public bool IsWindowOpened { get; private set; }

        public Task InitializeAsync(WebChatConfiguration configuration, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            _configuration = configuration ?? throw new ArgumentNullException(nameof(configuration));
            return Task.CompletedTask;
        }

        /// <summary>Opens the window for the token's player; its page can't load here.</summary>
        public Task OpenWindowAsync(string accessToken, IReadOnlyDictionary<string, string> openingContext,
            string backgroundColor, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            IsWindowOpened = true;
            return Task.CompletedTask;
        }

        public void CloseWindow()
        {
            IsWindowOpened = false;
        }

        /// <summary>Fits the open window to the screen again; there is no screen here.</summary>
        public void UpdateWindowBounds()
        {
        }
    }
}
