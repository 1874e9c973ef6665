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
        /// Maps the point's local origin through its own local-to-world transform, which already
        /// includes the point's position.
        /// </summary>
        public Vector2D RightScreenSideWorldPosition => 
            _rightScreenNode.CalculateLocalToWorld(Vector2D.Zero);

        public ThanksgivingScreenComponent(ContainerNode rootNode)
        {
            _rightScreenNode = rootNode.FindById<AbstractNode>("right_screen_point");
        }
    }
}
