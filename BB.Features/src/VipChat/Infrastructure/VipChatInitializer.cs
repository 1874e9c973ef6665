/*
 * Remembers that initialization was asked for, so a request made while the feature is disabled is
 * carried out once the settings later enable it. IsInitialized is never reset, so Initialized is
 * raised at most once.
 */
using System;
using BB.Features.VipChat.Settings;

namespace BB.Features.VipChat.Infrastructure
{
    /// <summary>
    /// Initializes the VIP chat once per session when its settings enable it, and again when they
    /// become enabled later.
    /// </summary>
    internal sealed class VipChatInitializer : IVipChatInitializer, IVipChatInitializationStateProvider, IDisposable
    {
        private readonly IVipChatSettings _settings;
        private bool _isRequested;

        public VipChatInitializer(IVipChatSettings settings)
        {
            _settings = settings;
            _settings.IsEnabledChanged += OnIsEnabledChanged;
        }

        public event Action Initialized = () => { };

        public bool IsInitialized { get; private set; }

        public void Initialize()
        {
            // Set before the checks, so a request that returns early still counts for a later
            // enable.
            _isRequested = true;
            if (IsInitialized || !_settings.IsEnabled)
            {
                return;
            }

            IsInitialized = true;
            Initialized();
        }

        public void Dispose()
        {
            _settings.IsEnabledChanged -= OnIsEnabledChanged;
        }

        private void OnIsEnabledChanged()
        {
            // Changes to disabled also arrive here, but Initialize then returns early because
            // IsEnabled is false.
            if (_isRequested)
            {
                Initialize();
            }
        }
    }
}
