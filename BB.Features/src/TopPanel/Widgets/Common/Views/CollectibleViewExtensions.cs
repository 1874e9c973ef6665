/*
 * Temporarily moves a collectible view's content node under another parent without changing where
 * it appears, and returns a Disposable that puts it back.
 */
using BB.Assets;
using BB.Features.TopPanel.Widgets.Common.Views;
using static BB.MonosyneExt.NodeExtensions;
using ContentSystem.Scenes;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.TopPanel.Widgets.Common.Views
{
  public static class CollectibleViewExtensions
  {
    public static Disposable SwapParent(this ICollectibleView view, ContainerNode parent)
    {
      IContentView contentView = view;
      ContainerNode node = contentView.Content;
      var originalParent = (ContainerNode) node.Parent;
      var originalDrawOrder = node.DrawOrder;
      var removeFromParentSavingPosition = node.RemoveFromParentSavingPosition();
      parent.AddChildAsLast(node);
      // Origin and offset both use half the height on each axis, so the node pivots around that
      // point.
      var center = new Vector2D(node.BoundingRect.Height / 2, node.BoundingRect.Height / 2);
      // Maps the old parent's world position into the new parent's space so the node stays where
      // it was on screen.
      var originalScaleViewByParent = parent.TransformModel.InvertTransformVector(originalParent.TransformModel.WorldTransform.Position);
      node.TransformModel.Position = originalScaleViewByParent + center;
      node.TransformModel.Origin = center;
      // Disposal detaches the node, restores its draw order, then lets the saved-position handle
      // return it to its old parent.
      return new Disposable(() =>
      {
        node.RemoveFromParent();
        node.DrawOrder = originalDrawOrder;
        removeFromParentSavingPosition.Dispose();
      });
    }
  }
}
