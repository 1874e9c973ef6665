/*
 * Adds a bonus state controller, found by the "bonus_drawing" id, to the drawing button.
 * ShowDrawing remembers that the drawing was shown and moves the controller to "show". Only after
 * that does DeactivateAnimation freeze it in "static". Before it, the call changes nothing and
 * returns the null disposable.
 */
namespace BB.Features.Coloring.Common.Studio.Components {
  using System;
  using BB.Features.Coloring.Common.Models.Drawing;
  using BB.Features.Coloring.Common.Drawing.Views;
  using BB.MonosyneExt;
  using BB.MonosyneExt.Utils;
  using Core.Utils;
  using Monosyne.Scene.Components;
  using Monosyne.Scene.V3;
  using Monosyne.Scene.V3.Widgets;

  internal class ColoringBonusDrawingButtonComponent : ColoringDrawingButtonComponent,
      IColoringBonusDrawingButtonComponent {
    private readonly IControlComponentHolder _bonusStates;

    private bool _isShowed;

    public ColoringBonusDrawingButtonComponent(AbstractNode rootNode)
        : base(rootNode) {
      _bonusStates = rootNode.FindById<IControlComponentHolder>("bonus_drawing").VerifyElementNotNull("bonus_drawing");
    }

    public IDisposable DeactivateAnimation() {
      if (_isShowed) {
        _bonusStates.ToState("static");

        // Disposing switches back to "anim", whatever state was active before the call.
        return new Disposable(() => { _bonusStates.ToState("anim"); });
      }

      return Disposable.NullDisposable;
    }

    public override void ShowDrawing() {
      base.ShowDrawing();

      _isShowed = true;
      _bonusStates.ToState("show");
    }
  }
}
