/*
 * Chef event carrying an action model; ChefCloseActionHandler raises it with the action it
 * handles.
 */
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.Chef.Popup.Common.Events
{
    public class CloseChefWithRedirectEvent : ChefEvent
    {
        public readonly ActionModel Action;

        public CloseChefWithRedirectEvent(ActionModel action)
        {
            Action = action;
        }
    }
}
