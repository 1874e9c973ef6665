/*
 * VIP chat service that reports initialization and unread messages through flags, properties and
 * events. It opens the chat with an access token and an opening context, awaited and cancellable,
 * and updates the chat window bounds.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using BB.Features.VipChat.Models;

namespace BB.Features.VipChat
{
    public interface IVipChatService
    {
        event Action Initialized;

        event Action<UnreadMessagesContext> UnreadMessagesChanged;

        UnreadMessagesContext UnreadMessages { get; }

        bool IsInitialized { get; }

        bool IsOpened { get; }

        Task OpenAsync(string accessToken, IReadOnlyDictionary<string, string> openingContext, CancellationToken cancellationToken);

        void UpdateChatWindowBounds();
    }
}
