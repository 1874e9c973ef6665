/*
 * Presenter contract with two ways to fill a container node with reward views. One is asynchronous
 * and loads the layout itself from the component; the other is synchronous and uses a preloaded
 * model.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.FeaturedSystem.Modules.MultiReward.Components;
using BB.Features.FeaturedSystem.Modules.MultiReward.Preloading;
using BB.Features.FeaturedSystem.Views;
using Monosyne.Scene.V3;

namespace BB.Features.FeaturedSystem.Modules.MultiReward.Views
{
    public interface IMultiRewardViewPresenter
    {
        Task PresentRewardAsync(AbstractNode rootNode, MultiRewardViewComponent rewardViewComponent, CancellationToken token);
        void Setup(AbstractNode rootNode, PreloadMultiRewardViewComponentModel preloadComponent);
    }
}
