/*
 * Exposes whether the chat is available and signals when that changes.
 */
using System;

namespace BB.Features.VipChat.Infrastructure
{
    public interface IVipChatStateProvider
    {
        event Action AvailabilityChanged; 
        bool IsAvailable { get; }
    }
}
