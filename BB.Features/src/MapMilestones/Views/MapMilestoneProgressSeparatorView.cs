/*
 * Places a progress-bar separator; the view adds nothing to its base control except SetPosition,
 * which moves the root node.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Features.MapMilestones.Views
{
    public class MapMilestoneProgressSeparatorView : UiControl, IMapMilestoneProgressSeparatorView
    {
        public MapMilestoneProgressSeparatorView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
        }

        /// <summary>
        /// Integer coordinates are converted into the float vector.
        /// </summary>
        public void SetPosition(int x, int y) => _rootNode.TransformModel.Position = new Vector2D(x, y);
    }
}
