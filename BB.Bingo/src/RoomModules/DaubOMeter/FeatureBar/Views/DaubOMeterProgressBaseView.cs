/*
 * Drives the shared bingo-room meter widget by switching named states on scene nodes that the
 * constructor looks up by id. Tier styling comes from a table that maps each tier number to three
 * state-switch delegates. ChangeColorStyleByTier applies the win and fill states from that table,
 * and the arrow methods apply the level state. Progress values go to both the main fill bar and
 * the marker's own bar, and the marker's label shows them as a percentage. The marker is exposed
 * as a DaubOMeterProgressMarker, which bundles the private marker state methods as delegates along
 * with its nodes. An optional rewards table view is kept in a placeholder, and this view owns it
 * until it is replaced or removed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Sounds;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.RoomModules.DaubOMeter.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views
{
  /// <summary>
  /// Gives callers the marker's state transitions, bar and label without exposing the view's state
  /// machine. Each delegate switches the marker_states node to one named state; the
  /// Func&lt;Task&gt; members return a task for the transition and the Action members switch at
  /// once.
  /// </summary>
  public class DaubOMeterProgressMarker
  {
    /// <summary>
    /// The marker_states node; the position, origin, bounds and transform properties below all read
    /// from it.
    /// </summary>
    private      readonly AbstractNode         _baseNode;

    public readonly Func<Task>      ShowAnimated;
    public readonly Action          Show;

    public readonly Func<Task>      CollapseAnimated;
    public readonly Func<Task>      CollapsedAnimated;

    public readonly Action          Collapse;
    public readonly Action          Collapsed;

    public readonly Func<Task>      ExpandAnimated;
    public readonly Action          Expand;
    public readonly Action          Expanded;

    public readonly Func<Task>      HideAnimated;
    public readonly Func<Task>      WintTierAnimated;
    public readonly Action          Hide;

    public readonly ProgressBarNode           ProgressBar;
    public readonly AbstractTextRendererNode  TextNode;

    /// <summary>
    /// All delegates and nodes are supplied by DaubOMeterProgressBaseView, which passes its own
    /// private state methods.
    /// </summary>
    public DaubOMeterProgressMarker(Func<Task>  showAnimated,     Action show, 
                                    Func<Task>  collapseAnimated, Func<Task>  collapsedAnimated, Action  collapse, Action collapsed, 
                                    Func<Task>  expandAnimated,   Action expand, Action expanded, 
                                    Func<Task>  hideAnimated,     Action hide, 
                                    Func<Task>  winTier,
                                    AbstractNode baseNode,        ProgressBarNode progressBarNode,        AbstractTextRendererNode textNodeNode) 
    {
      ShowAnimated        = showAnimated;       Show                = show;
      CollapseAnimated    = collapseAnimated;   CollapsedAnimated   = collapsedAnimated;    Collapse = collapse;    Collapsed = collapsed;
      ExpandAnimated      = expandAnimated;     Expand              = expand;               Expanded = expanded;
      HideAnimated        = hideAnimated;       Hide                = hide;

      ProgressBar         = progressBarNode;
      TextNode            = textNodeNode;
      
      _baseNode         = baseNode;

      WintTierAnimated = winTier;
    }

    /// <summary>
    /// These are read live on each access, so they follow any later movement of the base node.
    /// </summary>
    public Vector2D WorldPosition   => _baseNode.TransformModel.WorldTransform.Position;
    public Vector2D Origin          => _baseNode.TransformModel.Origin;
    public Rectangle BoundingRect   => _baseNode.BoundingRect;
    public Matrix2D WorldTransform  => _baseNode.TransformModel.WorldTransform.Transform;
  }

  
  internal class DaubOMeterProgressBaseView :   UiControl, IDaubOMeterProgressView
  {  
    

    /// <summary>
    /// State holders found under the root node; the fill and vfx holders are searched only inside
    /// the progress_fill bar.
    /// </summary>
    private readonly IControlComponentHolder                _winTierStates;
    private readonly IControlComponentHolder                _progressFillStates;
    private readonly IControlComponentHolder                _progressVfxStates;
    private readonly IControlComponentHolder                _levelStates;
    private readonly IControlComponentHolder                _winStates;

    private readonly ControlNode                            _marker;
    private readonly ContainerNode                         _flyTargetPh;
    private readonly ContainerNode                         _arrow;
    private readonly ProgressBarNode                        _progressMarker;
    private readonly AbstractTextRendererNode                     _markerTxt;

    
    /// <summary>
    /// Maps tier numbers 0 to 5 to their state actions; any other tier makes the indexer throw
    /// KeyNotFoundException.
    /// </summary>
    private readonly Dictionary<Int32,DaubOMeterProgressTierActionsContainer> _tiersActionsContainers;

    /// <summary>
    /// Null when no table is attached; IsRewardsActivated tests exactly this.
    /// </summary>
    public         IDaubOMeterRewardsTableView RewardsTableView        { get; private set; }

    protected readonly  IBingoSoundPlayer                   DaubOMeterSoundPlayer;
    
    protected readonly IFramePulse                          FramePulse;
    protected readonly IControlComponentHolder              DaubOMeterRoot;
    
    public ContainerNode RewardsTablePlaceholder { get; }
    public TtfTextNode2 TierText { get; }
    public ProgressBarNode ProgressBar { get; }
    
    
    public AbstractNode CollectTargetPlaceholder => _flyTargetPh;

    public DaubOMeterProgressMarker ProgressMarker { get; }
    private Boolean IsRewardsActivated => RewardsTableView != null;

    /// <summary>
    /// Every node is resolved by id once here, so the content hierarchy must contain each id before
    /// construction.
    /// </summary>
    public DaubOMeterProgressBaseView(ContainerNode rootNode, IHierarchicContentManager contentManager, IFeatureModsSoundPlayerProvider modsSoundPlayerProvider) : base(rootNode, contentManager)
    {
      DaubOMeterRoot = _rootNode.FindById<IControlComponentHolder>("daub_o_meter");
      _winTierStates        = _rootNode.FindById<IControlComponentHolder>("win_tier");
      _winStates            = _rootNode.FindById<IControlComponentHolder>("win_states");
      _levelStates          = _rootNode.FindById<IControlComponentHolder>("level_states");

      _arrow                = _rootNode.FindById<ContainerNode>("arrow");
      _progressMarker       = _rootNode.FindById<ProgressBarNode>("progress_marker");

      ProgressBar               = _rootNode.FindById<ProgressBarNode>("progress_fill");
      _flyTargetPh              = _rootNode.FindById<ContainerNode>("fly_target_ph");
      TierText                  = _rootNode.FindById<TtfTextNode2>("win_txt");
      RewardsTablePlaceholder   = _rootNode.FindById<ContainerNode>("reward_ph");

      // Looked up under ProgressBar rather than the root, so these ids must sit inside the
      // progress_fill subtree.
      _progressFillStates       = ProgressBar.FindById<IControlComponentHolder>("prog_fill_states");
      _progressVfxStates        = ProgressBar.FindById<IControlComponentHolder>("prog_vfx");

      // marker_states is searched inside progress_marker, but marker_txt is searched from the
      // root.
      _marker       = _progressMarker.FindById<ControlNode>("marker_states");
      _markerTxt                = _rootNode.FindById<AbstractTextRendererNode>("marker_txt");

      DaubOMeterSoundPlayer     = modsSoundPlayerProvider.Provide(BingoModifiers.DaubOMeter);
      FramePulse                = Content.GetFramePulse();

      // Tiers 0 and 1 share win_0 and prog_0 and differ only in level state: tier 0 uses the level
      // holder's default state and tier 1 uses level_0. From tier 2 onward, tier n maps to win,
      // prog and level index n-1.
      _tiersActionsContainers = new Dictionary<Int32, DaubOMeterProgressTierActionsContainer>
      {
        {0, new DaubOMeterProgressTierActionsContainer(Win_states_Win0, Prog_fill_states_Prog0, Level_states_Default)},
        {1, new DaubOMeterProgressTierActionsContainer(Win_states_Win0, Prog_fill_states_Prog0, Level_states_Level0)},
        {2, new DaubOMeterProgressTierActionsContainer(Win_states_Win1, Prog_fill_states_Prog1, Level_states_Level1)},
        {3, new DaubOMeterProgressTierActionsContainer(Win_states_Win2, Prog_fill_states_Prog2, Level_states_Level2)},
        {4, new DaubOMeterProgressTierActionsContainer(Win_states_Win3, Prog_fill_states_Prog3, Level_states_Level3)},
        {5, new DaubOMeterProgressTierActionsContainer(Win_states_Win4, Prog_fill_states_Prog4, Level_states_Level4)},
      };

      // The argument order must match the marker constructor exactly, because several parameters
      // share a delegate type and would still compile if swapped.
      ProgressMarker = new DaubOMeterProgressMarker
        (Marker_states_MarkerShow_Async,         Marker_states_MarkerShow,        
          Marker_states_MarkerCollapse_Async,    Marker_states_MarkerCollapsed_Async, Marker_states_MarkerCollapse, Marker_states_MarkerCollapsed, 
          Marker_states_MarkerExpand_Async,      Marker_states_MarkerExpand, Marker_states_MarkerExpanded, 
          Marker_states_MarkerHidden_Async,      Marker_states_MarkerHide,
          Marker_states_MarkerWinTier_Async,
          _marker,  _progressMarker, _markerTxt);
    }

    public void ResetToDefault()
    {
      DaubOMeterRoot.ToState("default");
    }
    
    /// <summary>
    /// Any table already attached has its switch animation stopped and is detached and disposed
    /// before the new one is placed in reward_ph.
    /// </summary>
    public void SetRewardsTable(IDaubOMeterRewardsTableView table)
    {
      if (IsRewardsActivated)
      {
        RewardsTableView.StopSwitchRewardsAnimation();
        RemoveRewardsTable();
      }

      RewardsTableView = table;
      RewardsTablePlaceholder.AddChild(RewardsTableView);
    }

    /// <summary>
    /// Expects a table to be attached, because RewardsTableView is dereferenced without a check;
    /// afterwards IsRewardsActivated is false.
    /// </summary>
    public void RemoveRewardsTable()
    {
      if (RewardsTableView.HasParent())
      {
        RewardsTableView.RemoveFromParent();
      }

      RewardsTableView.Dispose();
      RewardsTableView = null;
    }
    
    
    /// <summary>
    /// Both bars get the range 0 to MaxProgressValue with the current value set to progress. The
    /// label always shows the raw number, so progress 40 displays "40%". With onlyText true, only
    /// the label changes.
    /// </summary>
    public void SetProgress(Int32 progress, Boolean onlyText = false)
    {
      if (!onlyText)
      {
        ProgressBar.Numeric.SetValues(0f, progress, DaubOMeterConstants.MaxProgressValue);
        ProgressMarker.ProgressBar.Numeric.SetValues(0f, progress, DaubOMeterConstants.MaxProgressValue);
      }

      ProgressMarker.TextNode.SetText($"{progress}%");
    }

    /// <summary>
    /// Does nothing when no rewards table is attached.
    /// </summary>
    public void StartRewardsAnimation()
    {
      if (!IsRewardsActivated)
      {
        return;
      }
      RewardsTableView.StartSwitchRewardsAnimation();
    }

    /// <summary>
    /// Does nothing when no rewards table is attached.
    /// </summary>
    public void StopRewardsAnimation()
    {
      if (!IsRewardsActivated)
      {
        return;
      }
      RewardsTableView.StopSwitchRewardsAnimation();
    }

    /// <summary>
    /// The state switches and the sound are started without being awaited. The returned task only
    /// waits 500 ms on the frame pulse, not for the animations to end.
    /// </summary>
    public Task PlayWinTierAnimationAsync()
    {
      _winTierStates.ToState("play");
      DaubOMeterRoot.ToState("win");
      _progressVfxStates.ToState("play");
      DaubOMeterSoundPlayer.PlaySound("sound_big_win");
      return GameTimer.Wait(500, FramePulse);
    }

    /// <summary>
    /// Sets only the win and fill styles; the level state for the tier is applied by the arrow
    /// methods through ActivateTierPointByTier.
    /// </summary>
    public void ChangeColorStyleByTier(Int32 tier)
    {
      var tierActionContainer = _tiersActionsContainers[tier];

      tierActionContainer.WihStateAction.Invoke();
      tierActionContainer.ProgressStateAction.Invoke();
    }

    /// <summary>
    /// When both tiers are equal, the angle is set directly with no animation. Otherwise the
    /// rotation is awaited first, so the tier point lights up only once the arrow arrives.
    /// </summary>
    public async Task RotateArrowToTierPointAsync(Int32 fromTier, Int32 toTier)
    {
      if (fromTier == toTier)
      {
        _arrow.TransformModel.Angle = DaubOMeterConstants.GetArrowAngleByTier(fromTier);
      }
      else
      {
        await RotateArrowAsync(fromTier, toTier);
      }

      ActivateTierPointByTier(toTier);
    }

    /// <summary>
    /// Sets the angle and level state immediately, with no animation.
    /// </summary>
    public void SetArrowToTierPoint(Int32 tier)
    {
      _arrow.TransformModel.Angle = DaubOMeterConstants.GetArrowAngleByTier(tier);

      ActivateTierPointByTier(tier);
    }

    /// <summary>
    /// Any progress of 0 or below leaves the marker collapsed; for example, 0 gives
    /// marker_collapsed and 1 gives marker_expanded.
    /// </summary>
    public void ChangeMarkerStateByProgress(Int32 progress)
    {
      if (progress > 0)
      {
        ProgressMarker.Expanded.Invoke();
      }
      else
      {
        ProgressMarker.Collapsed.Invoke();
      }
    }

    /// <summary>
    /// Switches to the final static states at once, with no transition tasks.
    /// </summary>
    public void Show(Int32 progress)
    {
      SetProgress(progress);
      DaubOMeterRoot.ToState("static");
      ChangeMarkerStateByProgress(progress);
    }
    
    /// <summary>
    /// Resets the root to default before applying tier colours and progress. The arrow and level
    /// state are not touched here.
    /// </summary>
    public void InitializeView(Int32 tierNumber, Int32 progress)
    {
      ResetToDefault();
      ChangeColorStyleByTier(tierNumber);
      SetProgress(progress);
      ChangeMarkerStateByProgress(progress);
    }

    private void ActivateTierPointByTier(Int32 tier)
    {
      _tiersActionsContainers[tier].LevelStateAction.Invoke();
    }

    /// <summary>
    /// The action is given the difference between the target and start angles rather than the
    /// absolute target angle. The result is correct only if the arrow currently rests at fromTier's
    /// angle.
    /// </summary>
    private Task RotateArrowAsync(Int32 fromTier, Int32 toTier)
    {
      var fromAngle     = DaubOMeterConstants.GetArrowAngleByTier(fromTier);
      var toDeltaAngle  = DaubOMeterConstants.GetArrowAngleByTier(toTier) - fromAngle;

      return new RotateObjectAction(_arrow, toDeltaAngle, DaubOMeterConstants.ArrowRotateDurationMs, MathHelper.LinearInterpolation)
        .StartActionAsync(FramePulse);
    }

    #region [StateUtils]

    private void Win_states_Win0()
    {
      _winStates.ToState("win_0");
    }

    private void Win_states_Win1()
    {
      _winStates.ToState("win_1");
    }

    private void Win_states_Win2()
    {
      _winStates.ToState("win_2");
    }

    private void Win_states_Win3()
    {
      _winStates.ToState("win_3");
    }

    private void Win_states_Win4()
    {
      _winStates.ToState("win_4");
    }

    private void Prog_fill_states_Prog0()
    {
      _progressFillStates.ToState("prog_0");
    }

    private void Prog_fill_states_Prog1()
    {
      _progressFillStates.ToState("prog_1");
    }

    private void Prog_fill_states_Prog2()
    {
      _progressFillStates.ToState("prog_2");
    }

    private void Prog_fill_states_Prog3()
    {
      _progressFillStates.ToState("prog_3");
    }

    private void Prog_fill_states_Prog4()
    {
      _progressFillStates.ToState("prog_4");
    }

    private void Level_states_Default()
    {
      _levelStates.ToState("default");
    }

    private void Level_states_Level0()
    {
      _levelStates.ToState("level_0");
    }

    private void Level_states_Level1()
    {
      _levelStates.ToState("level_1");
    }

    private void Level_states_Level2()
    {
      _levelStates.ToState("level_2");
    }

    private void Level_states_Level3()
    {
      _levelStates.ToState("level_3");
    }

    private void Level_states_Level4()
    {
      _levelStates.ToState("level_4");
    }

    /// <summary>
    /// The async and non-async variants below target the same named states, except for the hide
    /// pair: Hide uses marker_hide and HideAnimated uses marker_hidden.
    /// </summary>
    private void Marker_states_MarkerCollapsed()
    {
      _marker.ToState("marker_collapsed");
    }

    private Task Marker_states_MarkerCollapsed_Async()
    {
      return _marker.ToStateAsync("marker_collapsed");
    }

    private void Marker_states_MarkerExpand()
    {
      _marker.ToState("marker_expand");
    }

    private Task Marker_states_MarkerExpand_Async()
    {
      return _marker.ToStateAsync("marker_expand");
    }

    private void Marker_states_MarkerExpanded()
    {
      _marker.ToState("marker_expanded");
    }

    private void Marker_states_MarkerShow()
    {
      _marker.ToState("marker_show");
    }

    private Task Marker_states_MarkerShow_Async()
    {
      return _marker.ToStateAsync("marker_show");
    }

    private void Marker_states_MarkerHide()
    {
      _marker.ToState("marker_hide");
    }

    private Task Marker_states_MarkerHidden_Async()
    {
      return _marker.ToStateAsync("marker_hidden");
    }

    private void Marker_states_MarkerCollapse()
    {
      _marker.ToState("marker_collapse");
    }

    private Task Marker_states_MarkerCollapse_Async()
    {
      return _marker.ToStateAsync("marker_collapse");
    }

    private Task Marker_states_MarkerWinTier_Async()
    {
      return _marker.ToStateAsync("marker_win_tier");
    }

    #endregion
  }
}
