/*
 * Contract for a chat surface that is initialized asynchronously, then opened with an access
 * token, a string context map and a background color, and later closed. It also exposes
 * unread-message state together with an event raised when that state changes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.VipChat.Models;
using BB.Features.VipChat.Views;

namespace BB.Features.VipChat.Infrastructure
{
    internal interface IVipChatProxy
    {
        bool IsOpened { get; }
        UnreadMessagesContext UnreadMessages { get; }
        public event Action<UnreadMessagesContext> UnreadMessagesStateChanged;
        Task InitializeAsync(CancellationToken cancellationToken);
        Task OpenAsync(string accessToken,
            IReadOnlyDictionary<string, string> openingContext,
            string activationBackgroundColor,
            CancellationToken cancellationToken);
        void Close();
        void UpdateBounds();
    }
}
