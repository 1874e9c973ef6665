/*
 * Overlay view for the card-selection rack; it exposes the world position where a fly item starts,
 * taken from its start_fly_ph placeholder node.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
  internal class CatchAndFireBffOverCardSelectionView : UiControl, ICatchAndFireBffOverCardSelectionView
  {
    private readonly AbstractNode _startFlyPlaceholder;

    public CatchAndFireBffOverCardSelectionView(ContainerNode rootNode, IHierarchicContentManager contentManager)
      : base(rootNode, contentManager)
    {
      _startFlyPlaceholder = _rootNode.FindById<AbstractNode>("start_fly_ph");
    }

    public Vector2D GetBffBundleTargetWorldPosition()
    {
      // The placeholder's position is in its parent's space, so the parent's local-to-world
      // transform converts it.
      return _startFlyPlaceholder.Parent.CalculateLocalToWorld(_startFlyPlaceholder.TransformModel.Position);
    }
  }
}
