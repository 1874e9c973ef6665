/*
 * Wraps a drawing component in a clickable button that also shows an area counter. Clicks on the
 * "drawing_btn" button are forwarded through Clicked, and SetupDoubleClick adds a separate
 * DoubleClicked path with its own interval. SetupDrawing places the view through the base class,
 * then refreshes the counter text.
 */
using System;
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.Coloring.Common.Drawing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Coloring.Common.Studio.Components {
  internal class ColoringDrawingButtonComponent : ColoringDrawingComponentBase,
                                                  IColoringDrawingButtonComponent {
    private readonly AbstractButtonNode _buttonNode;
    private readonly AbstractTextRendererNode _areaCountTextNode;

    /// <summary>
    /// Both events start with an empty handler, so raising them needs no null check even with no
    /// subscribers.
    /// </summary>
    public event Action Clicked = () => { };
    public event Action DoubleClicked = () => { };

    public ColoringDrawingButtonComponent(AbstractNode rootNode)
        : base(rootNode) {
      _buttonNode = rootNode.FindById<AbstractButtonNode>("drawing_btn").VerifyElementNotNull("drawing_btn");
      _areaCountTextNode = rootNode.FindById<AbstractTextRendererNode>("tf_areas").VerifyElementNotNull("tf_areas");

      _buttonNode.Clicked += () => Clicked();
    }

    public override void SetupDrawing(ColoringDrawingModel drawingModel, IColoringDrawingView drawingView) {
      base.SetupDrawing(drawingModel, drawingView);
      
      // Shows painted over total, e.g. 3 painted of 12 areas gives "3/12".
      _areaCountTextNode.SetText($"{drawingModel.AreasPainted}/{drawingModel.AreasTotalCount}");
    }

    public void SetupDoubleClick(int doubleClickIntervalMs) {
      _buttonNode.AttachMultipleClickHandler(() => DoubleClicked(), doubleClickIntervalMs);
    }
    public void SetSelected(bool isSelected) {
      _buttonNode.ToState(isSelected ? "up2" : "up");
    }
  }
}
