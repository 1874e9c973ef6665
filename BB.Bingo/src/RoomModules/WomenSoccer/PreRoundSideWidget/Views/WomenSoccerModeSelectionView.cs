/*
 * Exposes the world-space point where the mode-selection fly animation starts, taken from the
 * "start_fly_ph" node that the constructor looks up once.
 */
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using BB.Assets;
using BB.MonosyneExt;

namespace BB.Bingo.RoomModules.WomenSoccer.PreRoundSideWidget.Views
{
    internal class WomenSoccerModeSelectionView : UiControl, IWomenSoccerModeSelectionView
    {
        private readonly ContainerNode _modeSelectionItemStartFlyNode;

        public WomenSoccerModeSelectionView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _modeSelectionItemStartFlyNode = _rootNode.FindByIdAndVerify<ContainerNode>("start_fly_ph");
        }

        public Vector2D GetModeSelectionItemFlyStartWorldPosition()
        {
            // The placeholder's position is local to its parent, so it is converted with the
            // parent's local-to-world transform and lands in the same world space as the widget's
            // target point.
            return _modeSelectionItemStartFlyNode.Parent!.CalculateLocalToWorld(_modeSelectionItemStartFlyNode.TransformModel.Position);
        }
    }
}
