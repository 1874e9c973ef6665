/*
 * Combines the enabled flag and the initialization state into IsAvailable and forwards both change
 * events as AvailabilityChanged. Handlers should read IsAvailable again, because the event says
 * only that one of the inputs changed.
 */
using System;
using BB.Features.VipChat.Settings;

namespace BB.Features.VipChat.Infrastructure
{
    /// <summary>
    /// The VIP chat is available while it is enabled and initialized; a change of either raises
    /// AvailabilityChanged.
    /// </summary>
    internal sealed class VipChatStateProvider : IVipChatStateProvider, IDisposable
    {
        private readonly IVipChatSettings _settings;
        private readonly IVipChatInitializationStateProvider _initialization;

        public VipChatStateProvider(IVipChatSettings settings, IVipChatInitializationStateProvider initialization)
        {
            _settings = settings;
            _initialization = initialization;
            _settings.IsEnabledChanged += OnChanged;
            _initialization.Initialized += OnChanged;
        }

        public event Action AvailabilityChanged = () => { };

        public bool IsAvailable => _settings.IsEnabled && _initialization.IsInitialized;

        public void Dispose()
        {
            _settings.IsEnabledChanged -= OnChanged;
            _initialization.Initialized -= OnChanged;
        }

        private void OnChanged()
        {
            // Can fire without availability changing, for example when the chat is enabled before
            // it has been initialized.
            AvailabilityChanged();
        }
    }
}
