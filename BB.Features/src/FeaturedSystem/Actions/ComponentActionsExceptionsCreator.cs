/*
 * Builds the exception thrown when a component action cannot be created because its parent
 * component is not supported for that action type.
 */
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Components.Model;

namespace BB.Features.FeaturedSystem.Actions
{
    static class ComponentActionsExceptionsCreator
    {
        public static ComponentActionException GetParentComponentIsNotSupported(ComponentModel buildingComponent,
            ActionType supportedAction, ComponentModel parentComponent)
        {
            // A missing parent is written into the message as the text "null" instead of failing.
            var parentComponentType = parentComponent?.Type.ToString() ?? "null";

            var message = 
                $"Component action cannot be created. " +
                $"Parent component is not supported for the action. " +
                $"Action type: {supportedAction}. " +
                $"Parent component type: {parentComponentType}.";

            // The exception carries the building component's type, not the parent's type, so the
            // parent type appears only in the message.
            return new ComponentActionException(buildingComponent.Type, supportedAction, message);
        }
    }
}
