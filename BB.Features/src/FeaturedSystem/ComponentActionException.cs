/*
 * Component exception that also carries an action type alongside the component type, with or
 * without an inner exception.
 */
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem
{
    public class ComponentActionException : ComponentException
    {
        /// <summary>
        /// Set by both constructors and exposed as a public readonly field.
        /// </summary>
        public readonly ActionType ActionType;

        public ComponentActionException(ComponentType componentType, ActionType actionType, string message) : base(componentType, message)
        {
            ActionType = actionType;
        }

        public ComponentActionException(ComponentType componentType, ActionType actionType, string message, System.Exception inner) : base(componentType, message, inner)
        {
            ActionType = actionType;
        }
    }
}
