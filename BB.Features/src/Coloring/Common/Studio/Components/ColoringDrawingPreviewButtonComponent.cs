/*
 * Extends the drawing button with a submission state controller found by the "drawing_complete"
 * id. SetupDrawing copies the model's status onto it. The two async methods run the submit and
 * page-submit states and return tasks that callers can await.
 */
namespace BB.Features.Coloring.Common.Studio.Components {
  using System.Threading.Tasks;
  using BB.Features.Coloring.Common.Models.Drawing;
  using BB.Features.Coloring.Common.Drawing.Views;
  using BB.MonosyneExt;
  using BB.MonosyneExt.Utils;
  using Monosyne.Scene.Components;
  using Monosyne.Scene.V3;

  internal class ColoringDrawingPreviewButtonComponent : ColoringDrawingButtonComponent,
                                                         IColoringDrawingPreviewButtonComponent {
    private readonly IControlComponentHolder _drawingSubmitStates;

    public ColoringDrawingPreviewButtonComponent(AbstractNode rootNode)
        : base(rootNode) {
      _drawingSubmitStates =
          rootNode.FindById<IControlComponentHolder>("drawing_complete").VerifyElementNotNull("drawing_complete");
    }

    public override void SetupDrawing(ColoringDrawingModel drawingModel, IColoringDrawingView drawingView) {
      base.SetupDrawing(drawingModel, drawingView);
      SetDrawingStatus(drawingModel.Status);
    }

    /// <summary>
    /// Submitted and Locked get their own states; every other status falls back to "default".
    /// </summary>
    public void SetDrawingStatus(ColoringDrawingStatus status) {
      _drawingSubmitStates.ToState(status switch {
          ColoringDrawingStatus.Submitted => "submitted",
          ColoringDrawingStatus.Locked => "locked",
          _ => "default"
      });
    }

    public Task MarkSubmittedAsync() {
      return _drawingSubmitStates.ToStateAsync("submit");
    }

    /// <summary>
    /// Runs "page_submit" on the same controller as MarkSubmittedAsync, so the two share one state
    /// set.
    /// </summary>
    public Task PullTickAsync() {
      return _drawingSubmitStates.ToStateAsync("page_submit");
    }
  }
}
