/*
 * Leaderboard friend tip that also shows a chef point total. It finds the extra text field by id
 * in the same root node the base view uses, and SetChefPoints writes the integer into it as text.
 */
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Chef.Popup.Main.Tips
{
    internal class ChefMainPageLeaderBoardClosestFriendTipView : ChefMainPageLeaderBoardFriendTipView
    {
        private readonly AbstractTextRendererNode _chefPoints;

        public ChefMainPageLeaderBoardClosestFriendTipView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _chefPoints = rootNode.FindById<AbstractTextRendererNode>("tf_chef_points_leaderboard");
        }

        public void SetChefPoints(int points)
        {
            _chefPoints.SetText(points.ToString());
        }
    }
}
