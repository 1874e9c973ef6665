/*
 * Holds the part shared by the drawing components: a placeholder container that hosts one drawing
 * view, and a state controller that enables the drawing. Subclasses extend SetupDrawing and
 * ShowDrawing and call these base versions first.
 */
namespace BB.Features.Coloring.Common.Studio.Components {
  using BB.Assets;
  using BB.Features.Coloring.Common.Models.Drawing;
  using BB.Features.Coloring.Common.Drawing.Views;
  using BB.MonosyneExt;
  using BB.MonosyneExt.Utils;
  using Monosyne.Renderers;
  using Monosyne.Scene.Components;
  using Monosyne.Scene.V3;

  internal abstract class ColoringDrawingComponentBase : IColoringDrawingComponent {
    private readonly ContainerNode _drawingPlaceholder;
    private readonly IControlComponentHolder _drawingComponentStates;
    private IColoringDrawingView _view;

    protected ColoringDrawingComponentBase(AbstractNode rootNode) {
      _drawingPlaceholder = rootNode.FindById<ContainerNode>("drawing_ph").VerifyElementNotNull("drawing_ph");
      _drawingComponentStates =
          rootNode.FindById<IControlComponentHolder>("drawing_ctrl").VerifyElementNotNull("drawing_ctrl");
    }

    public virtual void SetupDrawing(ColoringDrawingModel drawingModel, IColoringDrawingView drawingView) {
      // Detaches the previously installed view before storing the new one, so repeated setups keep
      // one view in the placeholder. On the first call _view is still null.
      _drawingPlaceholder.RemoveChild(_view);
      _view = drawingView;
      _drawingPlaceholder.AddWithScaling(_view, StretchMode.FitContain);
    }

    public virtual void ShowDrawing() {
      _drawingComponentStates.ToState("enable");
    }
  }
}
