/*
 * Handles external link actions by opening action.Url in the browser and returning a completed
 * task.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Environment;
using BB.Features.FeaturedSystem.Actions.Model;
using Core.Utils;

namespace BB.Features.FeaturedSystem.Actions.Handler
{
    public class ExternalLinkActionHandler : ActionHandlerBase<ExternalLinkAction>
    {
        private readonly IBrowser _browser;

        public ExternalLinkActionHandler(IBrowser browser) : base(ActionType.ExternalLink)
        {
            _browser = browser;
        }

        protected override Task OnHandleActionAsync(ExternalLinkAction action, IFeatureContext context)
        {
            // Continue runs before the browser call when CloseAfterAction is set; otherwise the
            // feature context is left open.
            if (action.CloseAfterAction)
            {
                context.Continue();
            }

            _browser.BrowseUri(action.Url);
            
            return TaskUtils.CompletedTask;
        }
    }
}
