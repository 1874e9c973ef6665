/*
 * Tooltip that ignores touches and closes only when its "tooltip" node raises "closePopup". Hiding
 * plays the "hide" state, then detaches the content and raises Hidden.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.V3;

namespace BB.App.Panels.Side.Views
{
  public class SlotsNewLocationTooltip : OneWayTooltip, ISlotsNewLocationTooltip
  {
    private readonly ControlNode _tooltip;
    
    public event Action Hidden = () => { };

    public SlotsNewLocationTooltip(ContainerNode rootNode, IHierarchicContentManager contentManager, InputManager inputManager) : base(rootNode, contentManager, inputManager)
    {
      _tooltip = rootNode.FindByIdAndVerify<ControlNode>("tooltip");
      
      _tooltip.AddEventHandler("closePopup", (Event e) => Hide());
      HideOnTouchSettings = TooltipTouchType.None;
      CaptureTouchEvent = true;
      // Removal is done in OnHide after the hide animation, so the base class is told not to
      // remove it.
      RemoveOnHide = false;
    }

    /// <summary>
    /// async void lets the removal, the Hidden event and base.OnHide wait for the "hide" state to
    /// finish, but callers of Hide are not made to wait.
    /// </summary>
    protected override async void OnHide()
    {
      await _tooltip.ToStateAsync("hide");
      Content.RemoveFromParent();
      Hidden.Invoke();
      base.OnHide();
    }
    
    protected override Rectangle GetBoundingRect()
    {
      return Rectangle.Empty;
    }
  }
}
