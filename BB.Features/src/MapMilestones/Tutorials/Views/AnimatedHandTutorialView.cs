/*
 * Tutorial view with an animated hand. It finds the node "tap_hand", and ShowAsync moves it to the
 * "show" state, passing the cancellation token through and returning the task of that state
 * change.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.MapMilestones.Tutorials.Views
{
    public class AnimatedHandTutorialView : UiControl, IAnimatedHandTutorialView
    {
        private readonly ControlNode _placeHolder;

        public AnimatedHandTutorialView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        ) : base(rootNode, contentManager)
        {
            _placeHolder = rootNode.FindById<ControlNode>("tap_hand");
        }

        public Task ShowAsync(CancellationToken cancellationToken)
        {
            return _placeHolder.ToStateAsync("show", cancellationToken);
        }
    }
}
