using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Communication.Authentication;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedSystem;
using BB.Features.FeaturedSystem.Analytics;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.GameStates;

namespace BB.App.FeaturedSystemObserver
{
    /// <summary>
    /// Triggers featured-system features for the current game state on behalf of a controller.
    /// SetHandlingForGameStateAsync stores the controller, waits for the state manager to switch
    /// state, and then triggers features if that state has a parameter builder. Separately, each
    /// collector report triggers just the collected features with the current state's builder and
    /// sends diagnostics. Both paths need a stored controller and a state of Banned, HudStart or
    /// BackToLobby, and ClearHandling turns both off by dropping the controller.
    /// </summary>
    public class FeatureSystemObserver : IFeatureSystemObserver, IAuthScopeInitializer, IDisposable
    {
        /// <summary>
        /// Collections from this method trigger features but send no diagnostics event.
        /// </summary>
        private const string CheckUpdatesRpcMethod = "user/checkUpdates";
        private readonly ITriggerFeatureWithSocialLoginCommand _triggerFeatureWithSocialLoginCommand;
        private readonly IGameStateManager _gameStateManager;
        private readonly IFeaturedSystemCollector _featuredSystemCollector;
        private readonly IFeaturedSystemDiagnosticAnalytics _featuredSystemDiagnosticAnalytics;
        
        /// <summary>
        /// Only these states can trigger features. Each builder factory is called on every lookup
        /// rather than being shared.
        /// </summary>
        private readonly Dictionary<GameState, Func<TriggeringParamsBuilder>> _paramBuildersByState = new Dictionary<GameState, Func<TriggeringParamsBuilder>>
        {
            { GameState.Banned, PredefinedTriggeringParams.UserBanBuilder },
            { GameState.HudStart, PredefinedTriggeringParams.HudStartBuilder },
            { GameState.BackToLobby, PredefinedTriggeringParams.BackToLobbyBuilder },
        };
        
        private ControllerBase _controller;
        
        public FeatureSystemObserver(
            ITriggerFeatureWithSocialLoginCommand triggerFeatureWithSocialLoginCommand,
            IGameStateManager gameStateManager,
            IFeaturedSystemCollector featuredSystemCollector,
            IFeaturedSystemDiagnosticAnalytics featuredSystemDiagnosticAnalytics
        )
        {
            _triggerFeatureWithSocialLoginCommand = triggerFeatureWithSocialLoginCommand;
            _gameStateManager = gameStateManager;
            _featuredSystemCollector = featuredSystemCollector;
            _featuredSystemDiagnosticAnalytics = featuredSystemDiagnosticAnalytics;
            
            // Subscribed for the object's whole lifetime. Dispose removes the handler.
            _featuredSystemCollector.FeaturesCollected += FeaturedSystemCollectorOnFeaturesCollected;
        }

        public void Dispose()
        {
            _featuredSystemCollector.FeaturesCollected -= FeaturedSystemCollectorOnFeaturesCollected;
        }

        public async Task SetHandlingForGameStateAsync(GameState gameState, ControllerBase controller = null)
        {
            // Once the state is Banned, only another Banned request gets through. A HudStart
            // request while banned returns without touching the controller or the state.
            if (gameState != GameState.Banned && _gameStateManager.CurrentState == GameState.Banned)
            {
                return;
            }

            // The controller is stored before the wait, so collector reports arriving during the
            // wait already see it, paired with the old state.
            _controller = controller;
            // With no controller the wait cannot be cancelled. Afterwards
            // CanTriggerExistingFeatures fails on the null controller, so only the state changes.
            var token = controller?.StopToken ?? CancellationToken.None;
            var result = await _gameStateManager.WaitAndSetCurrentStateAsync(gameState, token);
            
            if (result.IsCancelled || token.IsCancellationRequested)
            {
                return;
            }

            if (CanTriggerExistingFeatures(out var paramsBuilder))
            {
                await TriggerExistingFeaturesAsync(paramsBuilder);
            }
        }

        public void ClearHandling()
        {
            _controller = null;
        }

        /// <summary>
        /// The trigger is limited to the collected feature ids, on top of the current state's
        /// parameters.
        /// </summary>
        private async void FeaturedSystemCollectorOnFeaturesCollected(List<FeatureModel> featureModels, string rpcMethod)
        {
            if (!CanTriggerExistingFeatures(out var paramsBuilder))
            {
                return;
            }
            
            var features = featureModels.Select(x => x.UniqueId).ToArray();
            paramsBuilder.WithSpecifiedFeatures(features);

            // EventTrigger.SystemUseOnly is added at most once, so the collected features can fire without
            // a matching event trigger.
            if (!paramsBuilder.Triggers.Contains(EventTrigger.SystemUseOnly))
            {
                paramsBuilder.Triggers.Add(EventTrigger.SystemUseOnly);
            }
            
            SendDiagnostics(featureModels, rpcMethod);
            
            await TriggerExistingFeaturesAsync(paramsBuilder);
        }
        
        private bool CanTriggerExistingFeatures(out TriggeringParamsBuilder paramsBuilder)
        {
            paramsBuilder = null;
            // paramsBuilder stays null whenever this returns false.
            return _controller != null && TryGetCurrentStateParams(out paramsBuilder);
        }

        private bool TryGetCurrentStateParams(out TriggeringParamsBuilder paramsBuilder)
        {
            // A state with no entry yields null, which makes the lookup fail.
            paramsBuilder = _paramBuildersByState.TryGetValue(_gameStateManager.CurrentState, out var builder) ? builder() : null;
            return paramsBuilder != null;
        }

        private Task TriggerExistingFeaturesAsync(TriggeringParamsBuilder paramsBuilder)
        {
            // Uses whichever controller is stored at call time, and allows any login source.
            return _triggerFeatureWithSocialLoginCommand.ExecuteAsync(_controller, paramsBuilder.Build(), LoginSource.Any);
        }

        private void SendDiagnostics(List<FeatureModel> featureModels, string rpcMethod)
        {
            if (rpcMethod != CheckUpdatesRpcMethod)
            {
                // Sends the method name and the collected features' id info, joined with commas.
                _featuredSystemDiagnosticAnalytics.SendEvent("FEATURE_SYSTEM_OBSERVER_TRIGGERS_FEATURES", rpcMethod, string.Join(", ", featureModels.Select(f => f.GetIdInfo())));
            }
        }
    }
}
