/*
 * View that finds the start_fly_ph placeholder under its root node and reports that placeholder's
 * world position as the target for the bff bundle.
 */
using BB.Assets;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.HorseRace.Bff
{
    internal class HorseRaceBffOverCardSelectionView : UiControl, IHorseRaceBffOverCardSelectionView
    {
        private readonly AbstractNode _startFlyPlaceholder;

        public HorseRaceBffOverCardSelectionView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _startFlyPlaceholder = _rootNode.FindById<AbstractNode>("start_fly_ph");
        }

        public Vector2D CalculateBffBundleTargetWorldPosition()
        {
            // The placeholder's position is local to its parent, so the parent's local-to-world
            // transform converts it to world space.
            return _startFlyPlaceholder.Parent.CalculateLocalToWorld(_startFlyPlaceholder.TransformModel.Position);
        }
    }
}
