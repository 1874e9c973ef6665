/*
 * Plays a tier points fly animation from a container node toward a given tier points content view,
 * within a view context.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.CollectRewards.TierPointsAnimator
{
    internal interface IChefFlyTierPointsAnimationComponent
    {
        Task PlayFlyAnimationAsync(IContentView tierPointsView, ContainerNode fromNode, IViewContext viewContext);
    }
}
