/*
 * Holds an external-link action's URL and whether the surface closes after the link is followed.
 */
namespace BB.Features.FeaturedSystem.Actions.Model
{
    public class ExternalLinkAction : ActionModel
    {
        public readonly string Url;
        public readonly bool CloseAfterAction;

        public ExternalLinkAction(string url, bool canBeClosed) : base(ActionType.ExternalLink)
        {
            Url = url;
            // The constructor's canBeClosed argument is stored as CloseAfterAction, and the
            // factory sets it from close_on_action == 1.
            CloseAfterAction = canBeClosed;
        }
    }
}
