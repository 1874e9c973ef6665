/*
 * Scene node whose transform origin and position both start at the midpoint of the game's current
 * projection, with write-only setters for moving and scaling it.
 */
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.UI.ShowingBehavior
{
    public class AnimationNode : ControlNode, IScalableNode, IMovableNode
    {
        public AnimationNode(Game game) : base(game)
        {
            TransformModel.Position = TransformModel.Origin = game.GetCurrentProjection().GetMidpoint();
        }

        public Vector2D Position { set => TransformModel.Position = value; }
        public Vector2D Scale   { set => TransformModel.Scale = value; }
    }
}
