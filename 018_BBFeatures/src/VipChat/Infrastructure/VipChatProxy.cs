using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.VipChat.Models;

namespace BB.Features.VipChat.Infrastructure
{
    /// <summary>
    /// Stand-in for the device's VIP chat window (a web chat SDK the host embeds; none can be had
    /// here): it keeps whether the window is open and the unread messages state it last reported,
    /// and shows nothing.
    /// </summary>
    internal sealed class VipChatProxy : IVipChatProxy
    {
        public bool IsOpened { get; private set; }

        public UnreadMessagesContext UnreadMessages { get; } = new UnreadMessagesContext();

        public event Action<UnreadMessagesContext> UnreadMessagesStateChanged = _ => { };

        public Task InitializeAsync(CancellationToken cancellationToken) => Task.CompletedTask;

        public Task OpenAsync(string accessToken, IReadOnlyDictionary<string, string> openingContext,
            string activationBackgroundColor, CancellationToken cancellationToken)
        {
            IsOpened = true;
            return Task.CompletedTask;
        }

        public void Close()
        {
            IsOpened = false;
        }

        public void UpdateBounds()
        {
        }
    }
}
