/*
 * Starts VIP chat initialization and reports it through the IsInitialized flag and the Initialized
 * event.
 */
using System;

using BB.Controllers;

namespace BB.Features.VipChat.Infrastructure
{
    public interface IVipChatInitializer
    {
        event Action Initialized;

        bool IsInitialized { get; }

        void Initialize();
    }
}
