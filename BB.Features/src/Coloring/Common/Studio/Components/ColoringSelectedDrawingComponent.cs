/*
 * Drives the large view of the selected drawing: its lock overlay, play button, completion title
 * and a rewards component. SetupDrawing places the view through the base class, then sets the
 * locked or active look and the play button look from the model's status. ShowDrawing also enables
 * the play button, whose clicks raise GoToEditorButtonClicked. The lock and unlock animations
 * return tasks to await, and a finished unlock switches the drawing to its active look.
 */
using BB.Features.Common.Extension;
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.Coloring.Common.Drawing.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;
using System.Threading.Tasks;

namespace BB.Features.Coloring.Common.Studio.Components {
  internal class ColoringSelectedDrawingComponent : ColoringDrawingComponentBase,
                                                    IColoringSelectedDrawingComponent {
    private readonly AbstractButtonNode _playButtonNode;
    private readonly IControlComponentHolder _selectedDrawingStates;
    private readonly IControlComponentHolder _lockStates;
    private readonly IControlComponentHolder _buttonStates;
    private readonly IControlComponentHolder _completeTitleStates;

    public event Action GoToEditorButtonClicked = () => { };

    public ColoringSelectedDrawingComponent(AbstractNode rootNode)
        : base(rootNode) {
      _playButtonNode = rootNode.FindById<AbstractButtonNode>("btn_play").VerifyElementNotNull("btn_play");
      _selectedDrawingStates =
          rootNode.FindById<IControlComponentHolder>("drawing_main_cont")
                  .VerifyElementNotNull("drawing_main_cont");
      _lockStates = rootNode.FindById<IControlComponentHolder>("lock_states").VerifyElementNotNull("lock_states");
      _buttonStates =
          rootNode.FindById<IControlComponentHolder>("btn_play_ctrl").VerifyElementNotNull("btn_play_ctrl");
      _completeTitleStates = rootNode.FindById<IControlComponentHolder>("complete_title")
                                     .VerifyElementNotNull("complete_title");

      // Rewards for this drawing are wrapped from the "drawing_rewards" node and exposed through
      // DrawingRewardsComponent.
      DrawingRewardsComponent = rootNode.FindAndWrapWithVisibleRewardsComponent("drawing_rewards");

      _playButtonNode.Clicked += () => GoToEditorButtonClicked();
    }

    public IVisibleRewardsComponent DrawingRewardsComponent { get; }

    public override void SetupDrawing(ColoringDrawingModel drawingModel, IColoringDrawingView drawingView) {
      base.SetupDrawing(drawingModel, drawingView);
      SetDrawingStatus(drawingModel.Status);
      SetButtonStatus(drawingModel.Status == ColoringDrawingStatus.Submitted);
    }

    public override void ShowDrawing() {
      base.ShowDrawing();
      _buttonStates.ToState("enable");
    }

    public Task ShowLockAnimAsync() {
      return _lockStates.ToStateAsync("intro");
    }

    public async Task ShowUnlockAnimAsync() {
      await _lockStates.ToStateAsync("unlock");
      
      // Runs only after the unlock animation completes. Any status other than Locked maps to
      // "active", so passing Empty gives the active look.
      SetDrawingStatus(ColoringDrawingStatus.Empty);
    }

    /// <summary>
    /// A submitted drawing turns the completion title on and gives the play button the "up2" look.
    /// Otherwise the title is off and the button uses "up".
    /// </summary>
    private void SetButtonStatus(bool isSubmitted) {
      _completeTitleStates.ToState(isSubmitted ? "on" : "off");
      _playButtonNode.ToState(isSubmitted ? "up2" : "up");
    }

    private void SetDrawingStatus(ColoringDrawingStatus status) {
      _selectedDrawingStates.ToState(status switch {
          ColoringDrawingStatus.Locked => "locked",
          _ => "active"
      });
    }
  }
}
