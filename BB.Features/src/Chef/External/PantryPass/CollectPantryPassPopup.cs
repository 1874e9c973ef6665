/*
 * Pantry pass collect popup that drives its animations through the state machine on the "popup"
 * node. The normal path plays "show" and "hide". The fast path plays "show_fly", then moves the
 * pass node to the fly target together with the "fly" state, and raises ShowFastEnded. The collect
 * component is built from the root node by the injected factory.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Common.PantryPass;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.External.PantryPass
{
  public class CollectPantryPassPopup : Popup<Unit>, ICollectPantryPassPopup
  {
    public event Action ShowFastEnded = () => { };

    public CollectPantryPassPopup(
      ContainerNode rootNode,
      IHierarchicContentManager contentManager,
      Func<ContainerNode, ICollectPantryPassComponent> collectComponentFactory) : base(rootNode, contentManager)
    {
      _popupControl = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
      _flyToNode = rootNode.FindByIdAndVerify<ContainerNode>("fly_to");
      _flyingNode = rootNode.FindByIdAndVerify<ContainerNode>("fly_pantry_pass");
      CollectComponent = collectComponentFactory.Invoke(rootNode);

      // The back button does not close this popup; it closes only through DoClose from the
      // controller.
      IgnoreBackButton();
    }

    public ICollectPantryPassComponent CollectComponent { get; }

    public Task ShowAsync()
    {
      return _popupControl.ToStateAsync("show");
    }

    /// <summary>
    /// ShowFastEnded fires only after both the state change and the fly animation have finished.
    /// </summary>
    public async Task ShowFastAsync()
    {
      await _popupControl.ToStateAsync("show_fly");
      await FlyAsync();
      ShowFastEnded.Invoke();
    }

    public Task HideAsync()
    {
      return _popupControl.ToStateAsync("hide");
    }

    public Task HideFastAsync()
    {
      // Hiding in fast mode does nothing, because the popup is already at its fly target.
      return Task.CompletedTask;
    }

    private Task FlyAsync()
    {
      var duration = _popupControl.FindStateDuration("fly");
      var flyTask = _flyingNode.GetMoveAction(_flyToNode, duration).StartActionAsync(_rootNode.GetFramePulse());
      // The move takes its duration from the "fly" state, so the node and the state animation run
      // in step.
      return Task.WhenAll(flyTask, _popupControl.ToStateAsync("fly"));
    }

    private readonly IControlComponentHolder _popupControl;
    private readonly ContainerNode _flyToNode;
    private readonly ContainerNode _flyingNode;
  }
}
