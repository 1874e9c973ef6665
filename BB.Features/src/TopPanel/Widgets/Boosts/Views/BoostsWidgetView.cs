/*
 * Wraps the boosts badge's scene nodes, all found by id when the view is built, and turns
 * controller calls into state changes: the panel slides in and out, the button pulses and glows,
 * and the label and icon switch between active and buy. Button clicks are passed on through
 * Clicked, and collect positions are measured from the icon.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.TopPanel.Widgets.Boosts.Views;
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.TopPanel.Widgets.Decorations.Common;
using BB.Features.TopPanel.Widgets.Decorations.Common.Views;
using static BB.MonosyneExt.NodeExtensions;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.TopPanel.Widgets.Boosts.Views
{
  /// <summary>
  /// Boosts badge view with state-based panel moves and an active/inactive icon.
  /// </summary>
  public class BoostsWidgetView : UiControl, IBoostsWidgetView, IWidgetDecorationComponentHolder
  {
    private readonly ControlNode _boostsPanel;
    private readonly AbstractButtonNode _boosts;
    private readonly AbstractTextRendererNode _result;
    private readonly ContainerNode _icon;
    private readonly IControlComponentHolder _boostIconStates;


    public BoostsWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager, Func<ContainerNode, IWidgetDecorationViewComponent> widgetDecorationViewComponentFunc) : base(
      rootNode, contentManager)
    {
      // Each lookup checks that the node exists, so a scene missing any of these ids fails here in
      // the constructor instead of on first use.
      _boostsPanel = _rootNode.FindByIdAndVerify<ControlNode>("boosts_panel");
      _boosts = _boostsPanel.FindByIdAndVerify<AbstractButtonNode>("boosts");
      _result = _boosts.FindByIdAndVerify<AbstractTextRendererNode>("result");
      _icon = _boosts.FindByIdAndVerify<ContainerNode>("icon");
      _boostIconStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("icon_boosts_mc");

      WidgetDecorationComponent = widgetDecorationViewComponentFunc(_rootNode);
      
      // The lambda reads Clicked when it fires, so subscribers added later are still called; the
      // empty default delegate means raising it never hits null.
      _boosts.Clicked += () => Clicked();
    }

    public event Action Clicked = delegate { };
    public IWidgetDecorationViewComponent WidgetDecorationComponent { get; }

    public void Animate()
    {
      StateUtils.ToState(_boosts, "anim");
    }


    public Task MoveInAsync()
    {
      // Returns the transition task so callers can wait for the panel to finish lowering; MoveOut
      // does not wait.
      return StateUtils.ToStateAsync(_boostsPanel, "move_down");
    }


    public void MoveOut()
    {
      StateUtils.ToState(_boostsPanel, "move_up");
    }


    /// <summary>
    /// Label and icon state always switch together.
    /// </summary>
    public void SetActive(bool active)
    {
      if (active)
      {
        _result.SetText("ACTIVE");
        _boostIconStates.ToState("default");
      }
      else
      {
        _result.SetText("Buy!");
        _boostIconStates.ToState("dis");
      }
    }
    
    public Task CollectAnimationAsync()
    {
      return _boosts.ToStateAsync("anim_glow");
    }

    public Vector2D GetRelativeCollectPosition(AbstractNode node)
    {
      // The position is taken from the icon, not the button, relative to the given node.
      return _icon.CalculateRelativePosition(node);
    }
  }
}
