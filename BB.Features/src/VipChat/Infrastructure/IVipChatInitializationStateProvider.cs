/*
 * Reports whether VIP chat is initialized and raises Initialized.
 */
using System;

namespace BB.Features.VipChat.Infrastructure
{
	internal interface IVipChatInitializationStateProvider
	{
		event Action Initialized;

		bool IsInitialized { get; }
	}
}
