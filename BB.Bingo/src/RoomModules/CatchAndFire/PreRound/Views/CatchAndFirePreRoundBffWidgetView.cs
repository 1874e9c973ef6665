/*
 * Pre-round widget view that switches its fly-item and layout states by mode index and forwards
 * clicks on its unwrap button through Clicked.
 */
using System;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
  internal class CatchAndFirePreRoundBffWidgetView : UiControl, ICatchAndFirePreRoundBffWidgetView
  {
    private readonly IControlComponentHolder _itemHolderStates;
    private readonly IControlComponentHolder _layoutHolderStates;

    /// <summary>
    /// Starts with an empty handler, so raising it with no subscribers doesn't hit a null delegate.
    /// </summary>
    public event Action Clicked = delegate { };

    public CatchAndFirePreRoundBffWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager)
      : base(rootNode, contentManager)
    {
      _itemHolderStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("item_selector");
      _layoutHolderStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("layout_selector");

      var button = _rootNode.FindByIdAndVerify<AbstractButtonNode>("unwrap_btn");
      button.Clicked += () => Clicked();
    }

    public void ShowNextFlyItem(int modeIndex)
    {
      // State names are built from the index: mode 2 selects mode_2 here, and ShowPreviousFlyItem
      // selects mode_2_back.
      _itemHolderStates.ToState($"mode_{modeIndex}");
    }

    public void ShowPreviousFlyItem(int modeIndex)
    {
      _itemHolderStates.ToState($"mode_{modeIndex}_back");
    }

    public void SetModesLayout(int modeMaxIndex)
    {
      // Example: a highest mode index of 3 selects layout_3.
      _layoutHolderStates.ToState($"layout_{modeMaxIndex}");
    }
  }
}
