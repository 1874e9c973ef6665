/*
 * Decides whether gradual lobby display is on, globally and per component, from a feature flag and
 * dynamic config values read once at construction. Enabled needs both the flag and the global
 * config entry, while IsEnabledFor looks up a per-component config entry. It registers itself as a
 * flag observer on construction and unregisters on Dispose.
 */
using System;
using System.Collections.Generic;
using BB.Features.FeatureFlags;
using DynamicConfig;
using XLog;

namespace BB.App.GradualLobbyUi
{
    internal class GradualLobbyUiSettings : IGradualLobbyUiSettings, IFeatureFlagsObserver, IDisposable
    {
        private const string GradualLobbyUiFeature = "lobby_gradual_ui_display_enabled";
        
        private readonly IFeatureFlagsFacade _facade;
        private readonly bool _isFeatureEnabled;
        private readonly bool _isConfigurationEnabled;

        /// <summary>
        /// Only these three orders have a per-component switch; any other order is reported as
        /// unsupported.
        /// </summary>
        private readonly Dictionary<LobbyComponentsOrder, string> _orderToConfigConstant =
            new Dictionary<LobbyComponentsOrder, string>
            {
                {LobbyComponentsOrder.FeaturedDock, "lobby_gradual_ui:featured_dock_enabled"},
                {LobbyComponentsOrder.AlertSpot, "lobby_gradual_ui:alert_spot_enabled"},
                {LobbyComponentsOrder.FriendsPanel, "lobby_gradual_ui:friend_center_enabled"}
            };

        private readonly Dictionary<LobbyComponentsOrder, bool> _ordersEnabledStatus;

        public GradualLobbyUiSettings(IFeatureFlagsFacade facade, IDynamicConfig dynamicConfig)
        {
            _facade = facade;
            _facade.RegisterObserver(this);

            _isFeatureEnabled = _facade.IsFeatureEnabled(GradualLobbyUiFeature);
            _isConfigurationEnabled = dynamicConfig.Get<bool>("lobby_gradual_ui:enabled");

            _ordersEnabledStatus = new Dictionary<LobbyComponentsOrder, bool>();
            foreach (var configRecord in _orderToConfigConstant)
            {
                _ordersEnabledStatus.Add(configRecord.Key, dynamicConfig.Get<bool>(configRecord.Value));
            }
        }

        public bool Enabled => _isConfigurationEnabled && _isFeatureEnabled;

        /// <summary>
        /// Unknown orders log an error, break into an attached debugger and return false, so their
        /// wrapper adds its child immediately.
        /// </summary>
        public bool IsEnabledFor(LobbyComponentsOrder order)
        {
            if (_ordersEnabledStatus.ContainsKey(order))
            {
                return _ordersEnabledStatus[order];
            }

            Log.Error($"Not supported LobbyComponentsOrder [{order}]");
            if (System.Diagnostics.Debugger.IsAttached)
            {
                System.Diagnostics.Debugger.Break();
            }
            return false;
        }

        private static readonly Logger Log = LogManager.Default.GetLogger("GradualLobbyUiSettings");

        public bool IsFeatureFlagObserved(string featureFlag)
        {
            // Only the gradual UI flag is observed; OnFeatureFlagChanged does nothing, so Enabled
            // keeps the value read at construction.
            return featureFlag == GradualLobbyUiFeature;
        }

        public void OnFeatureFlagChanged(string featureFlag)
        {
        }

        public void Dispose()
        {
            _facade.UnregisterObserver(this);
        }
    }
}
