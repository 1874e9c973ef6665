/*
 * Processes game link actions that come from Chef banners. A link that the converter recognises as
 * a Chef link is raised on the Chef event aggregator. The caller then gets a result that leaves
 * the parent popup alone and has a no-op follow-up. All other links go unchanged to the general
 * link action processor, and the view context is passed along with them.
 */
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Chef.Infrastructure;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.Chef.Popup.Common.FeatureBanners
{
    internal class ChefBannerLinkActionProcessor : IChefBannerLinkActionProcessor
    {
        private readonly IChefLinkActionConverter _chefLinkActionConverter;
        private readonly ChefEventAggregator _chefEventAggregator;
        private readonly ILinkActionProcessor _linkActionProcessor;

        public ChefBannerLinkActionProcessor(IChefLinkActionConverter chefLinkActionConverter, ChefEventAggregator chefEventAggregator, ILinkActionProcessor linkActionProcessor)
        {
            _chefLinkActionConverter = chefLinkActionConverter;
            _chefEventAggregator = chefEventAggregator;
            _linkActionProcessor = linkActionProcessor;
        }

        public LinkActionHandlingResult HandleAction(ControllerBase controller, GameLinkAction action, IViewContext viewContext = null)
        {
            if (_chefLinkActionConverter.TryConvert(action, out var chefLinkAction))
            {
                _chefEventAggregator.ChefActionHandled.Raise(chefLinkAction);
                // Nothing is left to run afterwards, so the follow-up delegate returns an already
                // completed task.
                return new LinkActionHandlingResult(LinkActionParentPopupBehavior.Nothing, () => Task.CompletedTask);
            }
            
            return _linkActionProcessor.HandleAction(controller, action, viewContext);
        }
    }
}
