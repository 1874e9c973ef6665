/*
 * Finds two marker nodes by id once at construction, then converts each marker's local origin to
 * world space on every property read, so the reported edges follow later moves of the markers.
 */
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;
using Monosyne;

namespace BB.Bingo.RoomModules.HorseRace.MiniGame.Views
{
    internal class HorseRaceScreenComponent : IHorseRaceScreenComponent
    {
        private readonly AbstractNode _leftScreenNode;
        private readonly AbstractNode _rightScreenNode;

        /// <summary>
        /// Both ids are looked up only here; later changes to the tree are not re-resolved.
        /// </summary>
        public HorseRaceScreenComponent(ContainerNode rootNode)
        {
            _leftScreenNode = rootNode.FindById<AbstractNode>("left_screen_point");
            _rightScreenNode = rootNode.FindById<AbstractNode>("right_screen_point");
        }

        /// <summary>
        /// World positions of the screen-edge markers, used as the visible span for hiding pages.
        /// </summary>
        public Vector2D LeftScreenSideWorldPosition => _leftScreenNode.CalculateLocalToWorld(Vector2D.Zero);
        public Vector2D RightScreenSideWorldPosition => _rightScreenNode.CalculateLocalToWorld(Vector2D.Zero);
    }
}
