/*
 * Reparents a widget's content onto another view's content so that it draws on top of that view.
 * The widget keeps its world position and its effective scale. The method returns a disposable
 * that restores the old parent and settings.
 */
using System;
using Monosyne.Components;
using BB.Assets;
using BB.Features.TopPanel.Widgets.Common;
using static BB.MonosyneExt.NodeExtensions;
using Monosyne;
using Monosyne.Models;
using Monosyne.Scene.V3;
using Monosyne.Utils;

namespace BB.Features.TopPanel.Widgets.Common
{
  public static class WidgetViewExtensions
  {
    public static IDisposable DisplayWidgetOnTopOf(this IContentView widget, IContentView destinationView)
    {
      var widgetContent = widget.Content;
      var destinationViewContent = destinationView.Content;
      var widgetParentNode = widgetContent.Parent as ContainerNode;
      var originalWorldTransform = widgetParentNode.TransformModel.WorldTransform;
      var viewTransformModel = widgetContent.TransformModel;
      // Origin, position, draw order and scale are saved as one tuple and assigned back in a
      // single step on disposal.
      var oldWidgetSettings = (viewTransformModel.Origin, viewTransformModel.Position, widgetContent.DrawOrder, viewTransformModel.Scale);
      var originalScaleViewByParent = new Vector2D();
      // The old parent's world scale is folded into the widget's own scale, e.g. parent scale 0.5
      // with widget scale 1 gives 0.5, so its size doesn't jump when it leaves the scaled parent.
      Matrix2D.ExtractScale(ref originalWorldTransform.Transform, out originalScaleViewByParent);
      widgetParentNode.RemoveChild(widget);
      destinationViewContent.AddChildAsLast(widgetContent);
      var center = new Vector2D(widgetContent.BoundingRect.Height / 2, widgetContent.BoundingRect.Height / 2);
      viewTransformModel.Origin = center;
      // The old parent's world position is mapped into the destination's space, then offset by the
      // new center origin.
      viewTransformModel.Position = destinationViewContent.TransformModel.InvertTransformVector(originalWorldTransform.Position) + center;
      viewTransformModel.Scale = Vector2D.Multiply(viewTransformModel.Scale, originalScaleViewByParent);
      // Disposal removes the widget, restores the saved tuple, then re-adds it to the old parent.
      return new DisposableSource(() =>
      {
        destinationViewContent.RemoveChild(widget);
        (viewTransformModel.Origin, viewTransformModel.Position, widgetContent.DrawOrder, viewTransformModel.Scale) = oldWidgetSettings;
        widgetParentNode.AddChild(widget);
      });
    }
  }
}
