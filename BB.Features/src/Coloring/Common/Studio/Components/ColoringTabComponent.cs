/*
 * Wraps a tab button found by the "btn_tab" id. Its clicks are forwarded through Clicked, and
 * SetSelected hands the selected look to ColoringUtils.ChangeButtonState.
 */
namespace BB.Features.Coloring.Common.Studio.Components {
  using System;
  using BB.Features.Coloring.Common.Utils;
  using BB.MonosyneExt;
  using Monosyne.Scene.V3;
  using Monosyne.Scene.V3.Widgets;

  internal class ColoringTabComponent : IColoringTabComponent {
    private readonly AbstractButtonNode _tabButtonNode;

    /// <summary>
    /// Starts with an empty handler, so raising it needs no null check.
    /// </summary>
    public event Action Clicked = () => { };

    public ColoringTabComponent(AbstractNode rootNode) {
      _tabButtonNode = rootNode.FindById<AbstractButtonNode>("btn_tab").VerifyElementNotNull("btn_tab");

      _tabButtonNode.Clicked += () => Clicked();
    }

    public void SetSelected(bool isSelected) {
      ColoringUtils.ChangeButtonState(_tabButtonNode, isSelected);
    }
  }
}
