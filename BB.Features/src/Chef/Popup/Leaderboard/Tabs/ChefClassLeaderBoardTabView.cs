/*
 * Drives the chef class leaderboard tab header. It looks up a state holder and a text node by id
 * once, in the constructor. It then either switches the holder to a per-class state and prints the
 * points for the next class, or switches to that class's top state.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.Controls;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3.Widgets.Containers;
using Monosyne.Scene.V3.Widgets.Layout;

namespace BB.Features.Chef.Popup.Leaderboard.Tabs
{
    internal class ChefClassLeaderBoardTabView : UiControl, IChefClassLeaderBoardTabView
    {
        private readonly AbstractTextRendererNode _chefPointsNode;
        private readonly IControlComponentHolder _chefClassHeadHolder;

        public ChefClassLeaderBoardTabView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _chefClassHeadHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>(
                "chef_class_head_text");
            _chefPointsNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>(
                "tf_next_class_points");
        }

        public void ShowNextClassMessage(int chefPoints, int userClassId)
        {
            // For userClassId 3 this selects state head_class_3, while ShowLastClassReachedMessage
            // would select head_class_3_top.
            _chefClassHeadHolder.ToState(string.Format("head_class_{0}", userClassId));
            _chefPointsNode.SetText(chefPoints.ToCommaSeparatedString());
        }

        public void ShowLastClassReachedMessage(int userClassId)
        {
            _chefClassHeadHolder.ToState(string.Format("head_class_{0}_top", userClassId));
        }
    }
}
