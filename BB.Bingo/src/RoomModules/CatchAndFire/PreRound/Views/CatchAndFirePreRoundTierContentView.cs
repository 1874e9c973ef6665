/*
 * Tier content shown inside the pre-round widgets. It switches its progress bar between the path
 * and final phases, shows the bar root, and places milestone and character views on a scrollable
 * map at progress positions. The path and final progress bar components are both built from the
 * same path_progress_root node, and the final one gets the root's frame pulse for its countdown.
 */
using BB.Assets;
using BB.Bingo.RoomModules.CatchAndFire.ScrollableMap;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CatchAndFire.PreRound.Views
{
  internal class CatchAndFirePreRoundTierContentView : UiControl, ICatchAndFirePreRoundTierContentView
  {
    /// <summary>
    /// Phase and visibility use two holders: phase1 and phase2 go to path_progress_states, and
    /// show_inactive_mode goes to path_progress_root.
    /// </summary>
    private readonly IControlComponentHolder _progressBarPhaseStates;
    private readonly IControlComponentHolder _progressBarVisibilityStates;

    public CatchAndFirePreRoundTierContentView(ContainerNode rootNode, IHierarchicContentManager contentManager)
      : base(rootNode, contentManager)
    {
      _progressBarPhaseStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("path_progress_states");
      _progressBarVisibilityStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("path_progress_root");

      var progressBarNode = rootNode.FindByIdAndVerify<ContainerNode>("path_progress_root");
      var framePulse = NodeUtils.GetFramePulse(rootNode);
      PathProgressBarComponent = new CatchAndFirePreRoundTierContentPathProgressBarComponent(progressBarNode);
      FinalProgressBarComponent = new CatchAndFirePreRoundTierContentFinalProgressBarComponent(progressBarNode, framePulse);
      ScrollableMapComponent = new CatchAndFireScrollableMapComponent(_rootNode.FindByIdAndVerify<ContainerNode>("map_scroll_content"));
    }

    public ICatchAndFirePreRoundTierContentPathProgressBarComponent PathProgressBarComponent { get; }
    
    public ICatchAndFirePreRoundTierContentFinalProgressBarComponent FinalProgressBarComponent { get; }

    public ICatchAndFireScrollableMapComponent ScrollableMapComponent { get; }

    public void ActivatePathProgressBar()
    {
      _progressBarPhaseStates.ToState("phase1");
    }

    public void ActivateFinalProgressBar()
    {
      _progressBarPhaseStates.ToState("phase2");
    }

    public void SetFinalMilestoneView(IContentView view, float position)
    {
      // Final milestone and character views are placed the same way, by progress position on the
      // map.
      ScrollableMapComponent.AddChildToProgress(view, position);
    }

    public void SetCharacterView(IContentView view, float position)
    {
      ScrollableMapComponent.AddChildToProgress(view, position);
    }

    public void ShowProgressBar()
    {
      _progressBarVisibilityStates.ToState("show_inactive_mode");
    }

    protected override void OnDispose()
    {
      // The final bar component is disposed here, releasing its countdown behavior, before the
      // base dispose runs.
      FinalProgressBarComponent.DisposeIfNotNull();
      base.OnDispose();
    }
  }
}
