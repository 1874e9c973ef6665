/*
 * Runs the action attached to a component when it is triggered. It may first notify the server in
 * the background, then dispatches the action to every handler whose SupportedAction matches the
 * action type. Caller-supplied custom handlers take precedence, and the registered handlers run
 * only if none of them matched. The controller's stop token gates the work and is handed to the
 * server notification.
 */
using System;
using System.Linq;
using System.Threading;
using BB.Controllers;
using BB.Features.Communication.Features;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Analytics;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Utils;

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    internal class FeatureActionHandler : IFeatureActionHandler
    {
        private readonly IComponentActionHandler[] _actionHandlers;
        private readonly IFeaturesApi _featuresApi;
        private readonly Func<INetworkExecutionStrategyBuilder> _executionStrategyFactory;
        private readonly IFeaturedSystemDiagnosticAnalytics _featuredSystemDiagnosticAnalytics;
        public FeatureActionHandler(IComponentActionHandler[] actionHandlers, IFeaturesApi featuresApi, Func<INetworkExecutionStrategyBuilder> executionStrategyFactory, IFeaturedSystemDiagnosticAnalytics featuredSystemDiagnosticAnalytics)
        {
            _actionHandlers = actionHandlers;
            _featuresApi = featuresApi;
            _executionStrategyFactory = executionStrategyFactory;
            _featuredSystemDiagnosticAnalytics = featuredSystemDiagnosticAnalytics;
        }

        public void HandleAction(IFeatureContext context, ComponentModel component, bool notifyServer = false, IComponentActionHandler[] customHandlers=null)
        {
            var controller = context.Controller;
            // The controller's own stop token is used only while it is starting or started; in any
            // other state CancellationToken.None is used.
            var stopToken = controller.State.In(ControllerState.Started, ControllerState.Starting)
                ? controller.StopToken
                : CancellationToken.None;

            // If the controller is already stopping, nothing is sent and no handler runs.
            if (stopToken.IsCancellationRequested)
            {
                return;
            }

            // None cannot be cancelled, so this fires for controllers outside Starting and
            // Started, or whose token cannot be cancelled. It only sends a diagnostic event, and
            // the action still runs.
            if (!stopToken.CanBeCanceled)
            {
                var analyticEventInfo = $"Controller: {controller.GetType()}";
                _featuredSystemDiagnosticAnalytics.SendEvent("FEATURE_ACTION_HANDLER_GOT_BROKEN_CONTROLLER", analyticEventInfo, component.FeatureId.ToString());
            }
            if (notifyServer)
            {
                // Not awaited, so the handlers run without waiting for the server.
                NotifyActionHandled(component.ComponentId, context.ContextModel.InstrumentationModel, stopToken);
            }
            var action = component.Action;
            var foundCustomHandler = false;
            if (customHandlers != null)
            {
                // Every matching custom handler runs, not just the first; the same holds for the
                // registered handlers below.
                foreach (var handler in customHandlers.Where(ah => ah.SupportedAction == action.Type))
                {
                    handler.HandleAction(action, context);
                    foundCustomHandler = true;
                }
            }

            // The registered handlers are a fallback: one matching custom handler suppresses all
            // of them. With no match in either list, the action does nothing.
            if (!foundCustomHandler)
            {
                foreach (var handler in _actionHandlers.Where(ah => ah.SupportedAction == action.Type))
                {
                    handler.HandleAction(action, context);
                }
            }
        }

        /// <summary>
        /// Declared async void, so HandleAction cannot observe when it completes or whether it
        /// fails. The stop token lets the strategy cancel the request.
        /// </summary>
        private async void NotifyActionHandled(ulong componentId, Model.InstrumentationModel instrumentationModel, CancellationToken token)
        {
            await _executionStrategyFactory()
                .ForSilentRequest(15800)
                .Build()
                .ExecuteAsync(() => _featuresApi.ActionAsync(componentId, instrumentationModel), token);
        }
    }
}
