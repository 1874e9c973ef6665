/*
 * Collapsible pre-round progress widget that keeps the collapsed flag and raises Clicked for both
 * its unwrap and close buttons. It animates between collapsed and expanded through the wrap and
 * unwrap states of roll_btn. It also selects phase and tier states on path_progress_states and
 * hosts a tier content view whose scrollable map is tied to the widget's scroll bar. At
 * construction it builds the path, final, extra-rewards, tier widget and rewards components from
 * its nodes.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using ContentSystem.Scenes;
using BB.Bingo.Common.Views;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
  internal class CatchAndFirePreRoundProgressWidgetView : UiControl, ICatchAndFirePreRoundProgressWidgetView
  {
    private readonly IControlComponentHolder _widgetStates;
    private readonly IControlComponentHolder _progressStates;
    private readonly IControlComponentHolder _horizontalBarStates;
    private readonly ContainerNode _tierContentPlaceholder;
    private readonly AbstractScrollBarNode _horizontalBarNode;

    /// <summary>
    /// The empty default handler keeps raising it with no subscribers from hitting a null delegate;
    /// both buttons raise it, so the listener uses Collapsed to decide between opening and closing.
    /// </summary>
    public event Action Clicked = delegate { };

    public CatchAndFirePreRoundProgressWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager)
      : base(rootNode, contentManager)
    {
      _widgetStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("roll_btn");
      _progressStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("path_progress_states");
      _horizontalBarStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("scroll_bar");
      _tierContentPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("content");
      // scroll_bar is read twice: once as a state holder for show and hide, and once as the scroll
      // bar given to the map.
      _horizontalBarNode = rootNode.FindByIdAndVerify<SpriteScrollBarNode>("scroll_bar");

      var unwrapButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("unwrap_btn");
      unwrapButton.Clicked += () => Clicked();
      
      var closeButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn");
      closeButton.Clicked += () => Clicked();

      // path_progress_states is both the phase state holder above and the node that the path and
      // final phase components search.
      var progressHolder = rootNode.FindByIdAndVerify<AbstractNode>("path_progress_states");
      // The widget starts collapsed, so the first click is treated as an expand.
      Collapsed = true;
      PathPhaseComponent = new CatchAndFireProgressWidgetPathPhaseComponent(progressHolder);
      FinalPhaseComponent = new CatchAndFireProgressWidgetFinalPhaseComponent(progressHolder);
      ExtraRewardsPanelComponent = new CatchAndFireProgressWidgetExtraRewardsPanelComponent(
        rootNode.FindById("extra_rewards_panel"), _progressStates.FramePulse);
      TierContentWidgetComponent = new CatchAndFireTierContentWidgetComponent(rootNode.FindByIdAndVerify<AbstractNode>("widget"));
      RewardsComponent = rootNode.FindAndWrapWithRewardsComponent("rewards_states");
    }

    public bool Collapsed { get; private set; }

    public ICatchAndFireProgressWidgetPathPhaseComponent PathPhaseComponent { get; }

    public ICatchAndFireProgressWidgetFinalPhaseComponent FinalPhaseComponent { get; }

    public ICatchAndFireProgressWidgetExtraRewardsPanelComponent ExtraRewardsPanelComponent { get; }

    public ICatchAndFireTierContentWidgetComponent TierContentWidgetComponent { get; }

    public IRewardsComponent RewardsComponent { get; }

    public ICatchAndFirePreRoundTierContentView TierContentView { get; private set; }

    public void SetPhaseState(int tierId, bool isPathPhase)
    {
      // Both states go to the same holder, phase first and then tier; for example, tier 3 in the
      // path phase selects phase1 and then tier_3.
      _progressStates.ToState(isPathPhase ? "phase1" : "phase2");
      _progressStates.ToState($"tier_{tierId}");
    }

    public void SetTierContentView(ICatchAndFirePreRoundTierContentView view)
    {
      TierContentView = view;
      _tierContentPlaceholder.AddChild(TierContentView);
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

    public Task CollapseAsync()
    {
      // The flag changes before the animation starts, so a click during the animation already sees
      // the new value.
      Collapsed = true;
      return _widgetStates.ToStateAsync("wrap");
    }

    public Task UncollapseAsync()
    {
      Collapsed = false;
      return _widgetStates.ToStateAsync("unwrap");
    }
  }
}
