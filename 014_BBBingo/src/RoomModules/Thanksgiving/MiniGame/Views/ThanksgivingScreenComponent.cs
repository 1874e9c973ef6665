using BB.Assets;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.MenuUI;
using Monosyne.Utils;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;

#pragma warning disable CS0108, CS0114

namespace BB.Bingo.RoomModules.Thanksgiving.MiniGame.Views
{
    /// <summary>
    /// Exposes the world position of the "right_screen_point" node in the scene.
    /// </summary>
    internal class ThanksgivingScreenComponent : IThanksgivingScreenComponent
    {
        private readonly AbstractNode _rightScreenNode;

        /// <summary>
        /// Converts the point's own position through its own local-to-world transform, unlike the
        /// tier finish points, which use the parent's transform.
        /// </summary>
        public Vector2D RightScreenSideWorldPosition => 
            _rightScreenNode.CalculateLocalToWorld(_rightScreenNode.TransformModel.Position);

        public ThanksgivingScreenComponent(ContainerNode rootNode)
        {
            _rightScreenNode = rootNode.FindById<AbstractNode>("right_screen_point");
        }
    }
}
