/*
 * Turns a component's data record into a concrete action model and assigns the component that owns
 * it. The action type comes from the data, except for time-counter components, which always get a
 * fixed type. A fixed set of built-in types is built directly from data fields. Any other type is
 * handed to an injected per-type factory, and a type with no factory raises a
 * ComponentActionException. All action-building paths run through Create, so each action ends up
 * with its ComponentModel set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.GameLinks;
using BB.Utils;
using XLog;

namespace BB.Features.FeaturedSystem.Actions
{
    public class ComponentActionsFactory : IComponentActionsFactory
    {
        /// <summary>
        /// Keyed by each injected factory's SupportedActionType, and used only for types the
        /// built-in switch does not handle.
        /// </summary>
        private readonly IDictionary<ActionType, IComponentActionFactory> _actionFactories;
        private readonly IGameLinkActionConverter _gameLinkActionConverter;

        public ComponentActionsFactory(IComponentActionFactory[] actionFactories,
                                       IGameLinkActionConverter gameLinkActionConverter)
        {
            // ToDictionary throws if two injected factories report the same SupportedActionType,
            // so each action type may have at most one factory.
            _actionFactories = actionFactories.ToDictionary(a => a.SupportedActionType);
            _gameLinkActionConverter = gameLinkActionConverter;
        }

        /// <summary>
        /// Every action gets the building component assigned.
        /// </summary>
        public ActionModel Create(ComponentModel buildingComponent, ComponentDataDto componentDataDto, ComponentModel parentComponent)
        {
            // This throws ComponentActionException when the type has no handler or a client-method
            // action has no method name, and nothing is returned then.
            var action = CreateAction(buildingComponent, componentDataDto, parentComponent);
            // Each built action is its own instance, so this only sets its own component.
            action.ComponentModel = buildingComponent;
            return action;
        }

        #region Private members

        private static readonly Logger Log = FeaturedSystemFeature.GetLogger(nameof(ComponentActionsFactory));

        private static ActionModel CreateApiCallAction(ComponentDataDto data)
        {
            return new ApiCallAction(data.end_point, data.method_params_json);
        }

        private static ActionModel CreateExternalLinkAction(ComponentDataDto data)
        {
            // Only the exact value 1 means close after the action; 0, 2 or any other value gives
            // false.
            var canBeClosed = data.close_on_action == 1;
            return new ExternalLinkAction(data.url, canBeClosed);
        }

        private static ActionModel CreateLinkAction(ComponentDataDto data, ComponentModel parent)
        {
            // The link counts as linked to a child only when a parent exists and is a
            // ComplexComponent; a null parent gives false.
            var isLinkedToChild = parent != null && parent.Type == ComponentType.ComplexComponent;
            return new LinkAction(data.feature_id, isLinkedToChild);
        }

        private static ActionModel CreateOverlappedLinkAction(ComponentDataDto data)
        {
            return new OverlappedLinkAction(data.feature_id);
        }

        private static ActionModel CreateClientMethodAction(ComponentType componentType, ComponentDataDto data)
        {
            // A null or empty method name is logged and then thrown, so a ClientMethodAction is
            // never built without a method name.
            if (data.method.IsNullOrEmpty())
            {
                var errorMessage = $"Action[{ActionType.ClientMethod}] method is not defined!";
                Log.Error(errorMessage);

                throw new ComponentActionException(componentType, ActionType.ClientMethod, errorMessage);
            }

            return new ClientMethodAction(data.method, data.method_params_json);
        }

        private static ActionModel CreateInstantRewardAction(ComponentDataDto data)
        {
            return new InstantRewardAction(data.instant_reward_server_context);
        }

        /// <summary>
        /// TimeCounter components ignore data.action and always yield TimeCounterFinished. Every
        /// other component casts the raw number, so an unknown number becomes an enum value that
        /// the switch does not match.
        /// </summary>
        private static ActionType ResolveActionType(ComponentType componentType, ComponentDataDto data)
        {
            if (componentType == ComponentType.TimeCounter)
                return ActionType.TimeCounterFinished;

            return (ActionType) data.action;
        }

        private ActionModel CreateAction(ComponentModel buildingComponent, ComponentDataDto componentDataDto,
             ComponentModel parentComponent)
        {
            var componentType = buildingComponent.Type;
            var actionType = ResolveActionType(componentType, componentDataDto);

            Log.TraceFormat("Creating action of type {0} for component type {1} with id {2}.", actionType, buildingComponent.Type, buildingComponent.ComponentId);

            // Built-in types return here, so an injected factory registered for one of these types
            // is never consulted.
            switch (actionType)
            {
                case ActionType.ApiCall:
                    return CreateApiCallAction(componentDataDto);
                case ActionType.ExternalLink:
                    return CreateExternalLinkAction(componentDataDto);
                case ActionType.ClientMethod:
                    return CreateClientMethodAction(componentType, componentDataDto);
                case ActionType.Link:
                    return CreateLinkAction(componentDataDto, parentComponent);
                case ActionType.OverlappedLinkAction:
                    return CreateOverlappedLinkAction(componentDataDto);
                case ActionType.InstantReward:
                    return CreateInstantRewardAction(componentDataDto);
                case ActionType.Reward:
                    return new RewardAction();
                case ActionType.Close:
                    return new CloseAction();
                case ActionType.Undefined:
                    // Undefined gets a fresh ActionModel instead of the shared Empty instance,
                    // because Create then sets ComponentModel on it.
                    return new ActionModel(ActionType.Undefined);

            }

            // Reached for TimeCounterFinished and every other type outside the switch, including
            // numbers cast from unknown data values.
            if (!_actionFactories.TryGetValue(actionType, out var actionFactory))
            {
                var errorMessage = $"Action of type[{actionType}] is not supported";
                Log.Error(errorMessage);
                throw new ComponentActionException(componentType, actionType, errorMessage);
            }

            // Parent and data are passed through unchanged, so custom factories decide on their
            // own whether a parent is supported.
            return actionFactory.Create(buildingComponent, componentDataDto, parentComponent);
        }

        #endregion
    }
}
