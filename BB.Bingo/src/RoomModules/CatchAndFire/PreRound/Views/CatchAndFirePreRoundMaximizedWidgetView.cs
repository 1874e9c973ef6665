/*
 * Popup form of the pre-round progress widget. It hosts a tier content view in its content
 * placeholder, ties that view's scrollable map to its scroll bar, and animates open and closed
 * through the unwrap and wrap states of its roll_btn holder. The close button is handed to the
 * popup base, and the tier widget and rewards parts are wrapped as components at construction.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Features.Common.Extension;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.Components;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
  internal class CatchAndFirePreRoundMaximizedWidgetView : Popup<Unit>, ICatchAndFirePreRoundMaximizedWidgetView
  {
    private readonly IControlComponentHolder _horizontalBarStates;
    private readonly IControlComponentHolder _popupStates;
    private readonly ContainerNode _tierContentPlaceholder;
    private readonly AbstractScrollBarNode _horizontalBarNode;

    public CatchAndFirePreRoundMaximizedWidgetView(
      ContainerNode rootNode, IHierarchicContentManager contentManager)
      : base(rootNode, contentManager)
    {
      // The same scroll_bar node is looked up twice: as a state holder to show or hide the bar,
      // and as the scroll bar handed to the map.
      _horizontalBarStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("scroll_bar");
      _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("roll_btn");
      _tierContentPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("content");
      _horizontalBarNode = rootNode.FindByIdAndVerify<SpriteScrollBarNode>("scroll_bar");

      HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"));
      TierContentWidgetComponent = new CatchAndFireTierContentWidgetComponent(rootNode.FindByIdAndVerify<AbstractNode>("widget"));
      RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
    }

    public ICatchAndFireTierContentWidgetComponent TierContentWidgetComponent { get; }

    public IRewardsComponent RewardsComponent { get; }

    /// <summary>
    /// Null until SetTierContentView is called.
    /// </summary>
    public ICatchAndFirePreRoundTierContentView TierContentView { get; private set; }

    public void SetTierContentView(ICatchAndFirePreRoundTierContentView view)
    {
      TierContentView = view;
      _tierContentPlaceholder.AddChild(TierContentView);
      // The map gets the scroll bar only after the view is placed in the content placeholder.
      TierContentView.ScrollableMapComponent.SetScrollBar(_horizontalBarNode);
    }

    public void ShowTierContentHorizontalBar()
    {
      _horizontalBarStates.ToState("show");
    }

    public void HideTierContentHorizontalBar()
    {
      _horizontalBarStates.ToState("hide");
    }

    public Task ShowAsync()
    {
      // The returned task follows the unwrap transition, so callers can await the popup being
      // open.
      return _popupStates.ToStateAsync("unwrap");
    }

    public Task HideAsync()
    {
      return _popupStates.ToStateAsync("wrap");
    }
  }
}
