/*
 * Converts a node's position to world coordinates through its parent's transform, and adds the
 * midpoint of a widget's touchable area to get the widget's centre.
 */
using BB.MonosyneExt;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Tutorial.Views
{
    public static class TutorialSceneUtils
    {
        public static Vector2D GetWorldCenteredPosition(WidgetNode node)
        {
            return GetWorldPosition(node) + node.TouchableArea.GetMidpoint();
        }

        public static Vector2D GetWorldPosition(AbstractNode node)
        {
            return node.Parent.CalculateLocalToWorld(node.TransformModel.Position);
        }
    }
}
