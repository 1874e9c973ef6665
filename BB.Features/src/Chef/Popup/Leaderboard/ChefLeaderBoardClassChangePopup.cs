/*
 * Wraps the class-change popup layout: it looks up the "popup_states" component and the
 * "tier_icon_fly_to" node by id. It drives the popup through its "show" and then "anim" states,
 * and it exposes the node that the tier icon is attached to and flies toward.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

#nullable enable

namespace BB.Features.Chef.Popup.Leaderboard
{
    // Shows an animation of moving a token to another position.
    internal class ChefLeaderBoardClassChangePopup : UiControl
    {
        private readonly IControlComponentHolder _popupStates;
        /// <summary>
        /// The animator adds the tier icon as a child here. The node's local origin is the icon's
        /// flight destination.
        /// </summary>
        public readonly ContainerNode FlyToNode;

        public ChefLeaderBoardClassChangePopup
        (
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
        )
        : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindById<IControlComponentHolder>("popup_states");
            FlyToNode = rootNode.FindById<ContainerNode>("tier_icon_fly_to");
        }

        public Task ShowAsync() => _popupStates.ToStateAsync("show");

        public Task AnimateAsync() => _popupStates.ToStateAsync("anim");
    }
}
