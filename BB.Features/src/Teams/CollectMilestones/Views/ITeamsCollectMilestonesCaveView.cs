/*
 * Declares a cave view with a layout element and a reward placeholder node. It is set up by an
 * integer index, animates asynchronously and can be hidden.
 */
using System.Threading.Tasks;
using BB.Assets;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;

namespace BB.Features.Teams.CollectMilestones.Views
{
    internal interface ITeamsCollectMilestonesCaveView : IContentView
    {
        BoundsLayoutElementNode LayoutElement { get; }
        
        ContainerNode RewardPlaceholder { get; }
        
        void Setup(int index);

        Task AnimateAsync();

        void Hide();
    }
}
