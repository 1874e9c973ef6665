/*
 * Shows quests as a horizontally scrolling row of tiles inside a masked area, and adds arrow
 * buttons only when the tiles do not all fit. A caller can show a spinner while loading, then
 * passes a model to ShowQuests. ShowQuests sizes the table, starts a countdown that refreshes the
 * remaining time on the visible tiles each tick, and plays a staggered reveal. Arrow scrolling
 * moves at most two tile widths, and the arrow states are recomputed whenever a scroll ends.
 * Closing plays a hide animation and returns Cancel; clicking a tile closes with that tile's
 * action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Assets.Common;
using BB.Features.Infra;
using BB.Features.Quests.Common;
using BB.Features.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.ScreenTracking;
using BB.UI.ModelView;
using ContentSystem.Scenes;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Easing;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Layouts.Segments;
using Monosyne.MVC;
using Monosyne.Platform;
using Monosyne.Scene;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using XLog;

namespace BB.Features.Quests.Views
{
  [SceneResource("builtin/features/quests/quests", "quests.object")]
  [ScreenTracking("Quests")]
  public class QuestsPopupView : Popup<QuestsPopupResult>, IQuestsPopupView
  {
    /// <summary>
    /// Initial number of pooled tile templates; the pool is created in InitializeTableNode.
    /// </summary>
    private const int InitialQuestTemplateCapacity = 5;
    /// <summary>
    /// Pause in milliseconds after each tile is revealed, so tiles appear one after another.
    /// </summary>
    private const int ShowTilesStepDurationMs = 208;
    private const string LoadingQuestsText = "Loading Quests";
    private static readonly Logger Log = LogManager.Default.GetLogger(nameof (QuestsPopupView));
    private readonly ICommonSounds _commonSounds;
    private readonly IOverlayFactory _overlayFactory;
    private readonly Countdown _countdown;
    private QuestScrollBehavior _scrollBehavior;
    private TableNode _tableNode;
    private HFlowLayoutGroupNode _tableLayoutGroupNode;
    private CancellationTokenSource _showAnimCancellationToken;

    public QuestsPopupView(ContainerNode rootNode, ICommonSounds commonSounds, IHierarchicContentManager contentManager, IOverlayFactory overlayFactory)
      : base(rootNode, contentManager)
    {
      _commonSounds = commonSounds;
      _overlayFactory = overlayFactory;
      // The countdown is driven by the root node's frame pulse, but its Updated handler is
      // attached only in StartCountdown, once quests are shown.
      _countdown = new Countdown(NodeUtils.GetFramePulse(rootNode), 1000f, 1000f);
      // Initialize reads scene fields such as _btn_close and _tile_holder_size_v2, so these must
      // already be assigned when the constructor body runs.
      Initialize();
    }

    /// <summary>
    /// Tile size is read from a sizing node in the scene and drives the column width, row height,
    /// template size and scroll step.
    /// </summary>
    private Size QuestTileSize => _tile_holder_size_v2.BoundingRect.Size();

    /// <summary>
    /// One arrow press scrolls two tiles, for example 600 when a tile is 300 wide, before clamping
    /// in NextPage and PreviousPage.
    /// </summary>
    private float ScrollOffset => (float) (QuestTileSize.Width * 2);

    /// <summary>
    /// True when all columns fit into the mask width plus the current side paddings. With 300-wide
    /// tiles, a 1000-wide scissor and no padding, 3 columns (900) fit but 4 (1200) do not. The
    /// result depends on whatever padding was last set.
    /// </summary>
    private bool CanShowAllQuestTiles => _tableNode.DataModel.ColumnsCount * QuestTileSize.Width < _quest_tiles_mask.RasterizerModel.Scissor.Width + HorizontalPadding.Width + HorizontalPadding.Height;

    /// <summary>
    /// The Size is used as a pair of paddings: Width is the left side (left arrow) and Height is
    /// the right side (right arrow).
    /// </summary>
    private Size HorizontalPadding
    {
      get => _quest_tile_lay_out.LinearLayoutGroup.HorizontalPadding;
      set => _quest_tile_lay_out.LinearLayoutGroup.HorizontalPadding = value;
    }

    private QuestsTableModel TableModel
    {
      get => (QuestsTableModel) _tableNode.DataModel;
      // Moves the click subscription from the old model to the new one, so no old model keeps
      // calling back; setting null only detaches.
      set
      {
        if (TableModel != null)
          TableModel.QuestItemClicked -= OnCityClicked;
        _tableNode.DataModel = value;
        if (TableModel == null)
          return;
        TableModel.QuestItemClicked += OnCityClicked;
      }
    }

    /// <summary>
    /// Starts with an empty handler, so OnShowed can raise it without a null check.
    /// </summary>
    public event Action ViewShowed = () => {};

    public IDisposable ShowSpinner() => _overlayFactory.ShowSpinner(_spinner_ph, "Loading Quests");

    public void ShowQuests(QuestsTableModel model)
    {
      TableModel = model;
      // With zero columns, or once closing has begun, the no-quests state is shown and the table
      // is never attached.
      if (TableModel.ColumnsCount > 0 && !CloseToken.IsCancellationRequested)
      {
        Log.Info(string.Format("{0}, TableModel.ColumnsCount = {1}", "ShowQuests", TableModel.ColumnsCount));
        // Sizing must come before the animation, because the animation reads the visible indexes
        // from the sized viewport.
        ShowTableNode();
        StartCountdown();
        ShowQuestsAnimation();
      }
      else
        No_quests_Show();
    }

    protected override void OnShowed() => ViewShowed();

    protected override CancelResult OnBackButton()
    {
      // A back press closes with animation only when CancelResult allows it; the value is returned
      // either way.
      if (CancelResult != CancelResult.None)
        HideAndClosePopup();
      return CancelResult;
    }

    protected override void OnDispose()
    {
      _btn_close.Clicked -= new Action(HideAndClosePopup);
      _scrollBehavior.ScrollFinished -= new Action(OnScrollFinished);
      _countdown.Updated -= new Action<TimeSpan>(OnCountdownUpdated);
      Game.GameView.DisplayModeChange -= new Action<DisplayMode>(OnDisplayModeChange);
      // Setting the model to null also removes the tile click handler.
      TableModel = null;
      // The layout group is disposed here only when ShowTableNode never attached it to
      // _quest_tiles_ph, as on the no-quests path.
      if (_tableLayoutGroupNode.Parent == null)
        _tableLayoutGroupNode.Dispose();
      _countdown.Dispose();
    }

    /// <summary>
    /// Runs as a click handler, so it is async void; the popup closes only after the hide
    /// animation's title task completes.
    /// </summary>
    private async void HideAndClosePopup()
    {
      await HideQuestsAnimationAsync();
      DoClose(QuestsPopupResult.Cancel);
    }

    private void OnScrollFinished()
    {
      // The left arrow is active only while the content is scrolled away from its start.
      if (_tableNode.ContentOffset.X > 0f)
      {
        Arrows_left_btn_Up();
        _arrows_left_btn.Disabled = false;
      }
      else
      {
        Arrows_left_btn_Off();
        _arrows_left_btn.Disabled = true;
      }
      // Remaining distance to the right end is content width minus visible width minus offset.
      // With content 1500, bounds 900 and offset 300 it is 300, so the right arrow stays active.
      if (_tableNode.ContentSize.Width - _tableNode.BoundingRect.Width - _tableNode.ContentOffset.X > 0f)
      {
        Arrows_right_btn_Up();
        _arrows_right_btn.Disabled = false;
      }
      else
      {
        Arrows_right_btn_Off();
        _arrows_right_btn.Disabled = true;
      }
    }

    private void NextPage()
    {
      // The step is clamped to the remaining distance: with the numbers above and a 600 step,
      // min(600, 300) scrolls exactly to the end.
      float scrollFor = Math.Min(ScrollOffset, _tableNode.ContentSize.Width - _tableNode.BoundingRect.Width - _tableNode.ContentOffset.X);
      _scrollBehavior.Scroll(_tableNode.ContentOffset, scrollFor);
      _commonSounds.PlayScrollSound();
    }

    private void PreviousPage()
    {
      // Clamping to the current offset keeps a backward scroll from going past zero.
      float scrollFor = Math.Min(ScrollOffset, _tableNode.ContentOffset.X);
      _scrollBehavior.Scroll(_tableNode.ContentOffset, -scrollFor);
      _commonSounds.PlayScrollSound();
    }

    private void OnCountdownUpdated(TimeSpan timeSpan)
    {
      // Each tick refreshes the time shown on the visible tiles only.
      foreach (VisualIndex tableNodeVisibleIndex in GetTableNodeVisibleIndexes())
        ((ItemViewData<QuestViewModel, IQuestDescriptionView>) _tableNode.DataModel.Data(tableNodeVisibleIndex.Index)).View.UpdateLeftTime();
    }

    private void OnCityClicked(QuestViewModel viewModel) => DoClose(new QuestsPopupResult(viewModel.Action));

    /// <summary>
    /// Resizing waits for the next frame instead of running inside the display mode event.
    /// </summary>
    private void OnDisplayModeChange(DisplayMode mode) => Game.ExecuteOnNextFrame(new Action(UpdateTableNodeSize));

    private void StartCountdown()
    {
      // The countdown target is one day from now; the tick handler is attached after starting.
      _countdown.Start(Time.Now.AddDays(1.0));
      _countdown.Updated += new Action<TimeSpan>(OnCountdownUpdated);
    }

    private void Initialize()
    {
      _btn_close.Clicked += new Action(HideAndClosePopup);
      _arrows_left_btn.Clicked += new Action(PreviousPage);
      _arrows_right_btn.Clicked += new Action(NextPage);
      Game.GameView.DisplayModeChange += new Action<DisplayMode>(OnDisplayModeChange);
      InitializeTableNode();
    }

    private void InitializeTableNode()
    {
      // The table sizes to its content; tile width and height become the default cell size.
      _tableNode = new TableNode(Content.Game, null, 0)
      {
        SizeMode = SizeMode.ContentSize
      };
      _tableNode.DefaultColumnWidth = QuestTileSize.Width;
      _tableNode.DefaultRowHeight = QuestTileSize.Height;
      _scrollBehavior = new QuestScrollBehavior(NodeUtils.GetFramePulse(Content));
      _tableNode.ScrollBehaviour = _scrollBehavior;
      _scrollBehavior.ScrollFinished += new Action(OnScrollFinished);
      PooledScrollItemCache cache = new PooledScrollItemCache();
      // Each pooled template is created at the tile size; the pool starts with five.
      cache.RegisterPool<QuestTemplateView>(new ObjectPool<IScrollItem>(() => new QuestTemplateView(Content.Game, new Rectangle(QuestTileSize)), InitialQuestTemplateCapacity));
      _tableNode.Binding = new QuestsBinding(cache);
      _tableLayoutGroupNode = new HFlowLayoutGroupNode(Content.Game);
      _tableLayoutGroupNode.LayoutGroup.HorizontalAlign = SegmentAlignMode.Center;
      // The table is wrapped in a bounds element so the horizontal flow group can center it.
      BoundsLayoutElementNode elementAsChild = new BoundsLayoutElementNode(Content.Game, 0);
      elementAsChild.SetContentAsChild(_tableNode);
      _tableLayoutGroupNode.AddLayoutElementAsChild(elementAsChild);
    }

    private void ShowTableNode()
    {
      if (CanShowAllQuestTiles)
      {
        // When everything fits, no arrow space is reserved; the table is exactly as wide as its
        // columns, and the group fills the scissor so centering places the narrower table in the
        // middle.
        HorizontalPadding = Size.Empty;
        _tableNode.BoundingRect = new Rectangle(new Size(_tableNode.DataModel.ColumnsCount * QuestTileSize.Width, _quest_tiles_mask.RasterizerModel.Scissor.Height));
        Rectangle scissor = _quest_tiles_mask.RasterizerModel.Scissor;
        _tableLayoutGroupNode.BoundingRect = new Rectangle(scissor.Size());
      }
      else
      {
        // When tiles overflow, the arrow widths are reserved on each side and the table takes the
        // rest: a 1000 scissor with 60-wide arrows leaves 880.
        HorizontalPadding = new Size(_arrows_left_btn.BoundingRect.Width, _arrows_right_btn.BoundingRect.Width);
        Size size = new Size(_quest_tiles_mask.RasterizerModel.Scissor.Width - HorizontalPadding.Width - HorizontalPadding.Height, _quest_tiles_mask.RasterizerModel.Scissor.Height);
        _tableNode.BoundingRect = new Rectangle(size);
        _tableLayoutGroupNode.BoundingRect = new Rectangle(size);
      }
      // Attaching under the mask placeholder makes the table visible and clipped by the scissor.
      _quest_tiles_ph.AddChild(_tableLayoutGroupNode);
      Log.Info(string.Format("ShowTableNode._tableNode.ViewportSize.Size = {0}x{1}", _tableNode.ViewportSize.Width, _tableNode.ViewportSize.Height));
    }

    private void UpdateTableNodeSize()
    {
      // Before ShowQuests sets a model there is nothing to resize.
      if (TableModel == null)
        return;
      Rectangle scissor;
      if (CanShowAllQuestTiles)
      {
        HorizontalPadding = Size.Empty;
        scissor = _quest_tiles_mask.RasterizerModel.Scissor;
        _tableLayoutGroupNode.BoundingRect = new Rectangle(scissor.Size());
        _tableNode.BoundingRect = new Rectangle(new Size(_tableNode.DataModel.ColumnsCount * QuestTileSize.Width, _quest_tiles_mask.RasterizerModel.Scissor.Height));
        _tableNode.ViewportSize = _tableNode.BoundingRect.Size();
        // In the fit case nothing can scroll, so the offset is reset to the start.
        _tableNode.ContentOffset = Vector2D.Zero;
      }
      else
      {
        HorizontalPadding = new Size(_arrows_left_btn.BoundingRect.Width, _arrows_right_btn.BoundingRect.Width);
        scissor = _quest_tiles_mask.RasterizerModel.Scissor;
        _tableNode.BoundingRect = new Rectangle(scissor.Size());
        _tableLayoutGroupNode.BoundingRect = _tableNode.BoundingRect;
        _tableNode.ViewportSize = _tableNode.BoundingRect.Size();
      }
      Log.Info(string.Format("UpdateTableNodeSize before Invalidate._tableNode.ViewportSize.Size = {0}x{1}", _tableNode.ViewportSize.Width, _tableNode.ViewportSize.Height));
      // The model is invalidated after the viewport change, then the arrow states are recomputed
      // for the new size and offset.
      TableModel.Invalidate();
      Log.Info(string.Format("UpdateTableNodeSize after Invalidate._tableNode.ViewportSize.Size = {0}x{1}", _tableNode.ViewportSize.Width, _tableNode.ViewportSize.Height));
      OnScrollFinished();
    }

    private async void ShowQuestsAnimation()
    {
      // Clipping is off during the reveal and is turned back on at a chosen tile or at the end.
      HideRasterizerNode();
      // The table ignores input until the final step of the sequence re-enables it.
      _tableNode.Disabled = true;
      // Linked to CloseToken, so either closing the popup or HideQuestsAnimationAsync cancels the
      // reveal.
      _showAnimCancellationToken = CancellationTokenSource.CreateLinkedTokenSource(CloseToken);
      List<VisualIndex> visibleIndexes = GetTableNodeVisibleIndexes();
      if (visibleIndexes.Count == 0)
      {
        Log.Info("ShowQuestsAnimationAsync. visibleIndexes.Count == 0. Details:\n" + string.Format("_tableNode.ViewportSize.Size = {0}x{1}\n", _tableNode.ViewportSize.Width, _tableNode.ViewportSize.Height) + string.Format("_quest_tiles_mask.RasterizerModel.Scissor.size = {0}x{1}\n", _quest_tiles_mask.RasterizerModel.Scissor.Width, _quest_tiles_mask.RasterizerModel.Scissor.Height) + string.Format("QuestTileSize.size = {0}x{1}\n", QuestTileSize.Width, QuestTileSize.Height) + string.Format("TableModel.ColumnsCount = {0}", TableModel.ColumnsCount));
      }
      List<AbstractIntervalAction> questTilesSeq = new List<AbstractIntervalAction>(visibleIndexes.Count);
      // Tile index whose step re-enables clipping: 0 when all tiles fit, otherwise ceil(table
      // width / tile width) - 2. For example, 880 / 300 rounds up to 3, giving index 1.
      int itemIndexToEnableRasterizer = CanShowAllQuestTiles ? 0 : (int) Math.Ceiling(_tableNode.BoundingRect.Width / (double) QuestTileSize.Width) - 2;
      for (int i = 0; i < visibleIndexes.Count; ++i)
      {
        VisualIndex visualIndex = visibleIndexes[i];
        ItemViewData<QuestViewModel, IQuestDescriptionView> itemViewData = (ItemViewData<QuestViewModel, IQuestDescriptionView>) _tableNode.DataModel.Data(visualIndex.Index);
        IQuestDescriptionView view = itemViewData.View;
        // Each tile starts hidden and becomes visible only when its own step runs.
        view.Content.Visible = false;
        // One step shows its tile, then waits ShowTilesStepDurationMs before the next tile.
        SequenceInterval sequenceInterval = new SequenceInterval(new FuncIntervalAction(() =>
        {
          view.Content.Visible = true;
          view.Show();
        }, true), new EmptyIntervalAction(ShowTilesStepDurationMs));
        if (i == itemIndexToEnableRasterizer)
          sequenceInterval = new SequenceInterval(sequenceInterval, new FuncIntervalAction(ShowRasterizerNode, true));
        questTilesSeq.Add(sequenceInterval);
      }
      // After all tile steps, clipping is enabled again (also covering the case with no visible
      // tiles), input is restored and the arrow states are set, all on the content's frame pulse
      // under the linked token.
      await ActionUtils.StartActionAsync(new SequenceInterval(
        new SequenceInterval(questTilesSeq), 
        new FuncIntervalAction(ShowRasterizerNode, true), 
        new FuncIntervalAction(() => _tableNode.Disabled = false, true), 
        new FuncIntervalAction(OnScrollFinished, true)),
        NodeUtils.GetFramePulse(Content),
        _showAnimCancellationToken.Token);
    }

    private void ShowRasterizerNode() => _quest_tiles_mask.RasterizerModel.ScissorEnable = true;

    private void HideRasterizerNode() => _quest_tiles_mask.RasterizerModel.ScissorEnable = false;

    /// <summary>
    /// Order: clipping off, arrows off, cancel any running reveal, hide the visible tiles, then
    /// return the title hide task that HideAndClosePopup awaits.
    /// </summary>
    private Task HideQuestsAnimationAsync()
    {
      HideRasterizerNode();
      Arrows_left_btn_Off();
      Arrows_right_btn_Off();
      _showAnimCancellationToken?.Cancel();
      foreach (VisualIndex tableNodeVisibleIndex in GetTableNodeVisibleIndexes())
        ((ItemViewData<QuestViewModel, IQuestDescriptionView>) _tableNode.DataModel.Data(tableNodeVisibleIndex.Index)).View.Hide();
      return Title_Hide_Async();
    }

    private List<VisualIndex> GetTableNodeVisibleIndexes()
    {
      Log.Info(string.Format("GetTableNodeVisibleIndexes, _tableNode.DataModel = {0}", _tableNode.DataModel));
      // With no model yet this returns an empty list, so the countdown and hide paths do nothing
      // instead of querying the table.
      return _tableNode.DataModel == null ? new List<VisualIndex>(0) : _tableNode.VisibleIndexes();
    }

    /// <summary>
    /// The helpers below drive scene state machines by event name; the _Async variants return a
    /// task from SendEventAsync for awaiting.
    /// </summary>
    private void Arrows_left_btn_Off() => _arrows_left_btn.StateMachine.SendEvent("off");

    private Task Arrows_left_btn_Off_Async() => SendEventAsync(_arrows_left_btn, "off");

    private void Arrows_left_btn_Up() => _arrows_left_btn.StateMachine.SendEvent("up");

    private Task Arrows_left_btn_Up_Async() => SendEventAsync(_arrows_left_btn, "up");

    private void Arrows_right_btn_Off() => _arrows_right_btn.StateMachine.SendEvent("off");

    private Task Arrows_right_btn_Off_Async() => SendEventAsync(_arrows_right_btn, "off");

    private void Arrows_right_btn_Up() => _arrows_right_btn.StateMachine.SendEvent("up");

    private Task Arrows_right_btn_Up_Async() => SendEventAsync(_arrows_right_btn, "up");

    private void Title_Show() => _title.StateMachine.SendEvent("show");

    private Task Title_Show_Async() => SendEventAsync(_title, "show");

    private void Title_Static() => _title.StateMachine.SendEvent("static");

    private Task Title_Static_Async() => SendEventAsync(_title, "static");

    private void Title_Hide() => _title.StateMachine.SendEvent("hide");

    private Task Title_Hide_Async() => SendEventAsync(_title, "hide");

    private void Btn_close_Up() => _btn_close.StateMachine.SendEvent("up");

    private Task Btn_close_Up_Async() => SendEventAsync(_btn_close, "up");

    private void No_quests_Default() => _no_quests.StateMachine.SendEvent("default");

    private Task No_quests_Default_Async() => SendEventAsync(_no_quests, "default");

    private void No_quests_Show() => _no_quests.StateMachine.SendEvent("show");

    private Task No_quests_Show_Async() => SendEventAsync(_no_quests, "show");

    /// <summary>
    /// Looks up the named scene nodes. The mask is searched under the tile layout, the placeholder
    /// under the mask, and each arrow graphic under its own button. The base method runs after the
    /// lookups.
    /// </summary>
    protected override void InitializeComponents()
    {
      _tile_holder_size = _rootNode.FindById<ControlNode>("tile_holder_size");
      _tile_holder_size_v2 = _rootNode.FindById<ControlNode>("tile_holder_size_v2");
      _quest_tile_lay_out = _rootNode.FindById<LinearLayoutGroupNode>("quest_tile_lay_out");
      _arrows_left_btn = _rootNode.FindById<ButtonNode>("arrows_left_btn");
      _arrows_right_btn = _rootNode.FindById<ButtonNode>("arrows_right_btn");
      _title = _rootNode.FindById<ControlNode>("title");
      _btn_close = _rootNode.FindById<ButtonNode>("btn_close");
      _spinner_ph = _rootNode.FindById<ControlNode>("spinner_ph");
      _no_quests = _rootNode.FindById<ControlNode>("no_quests");
      _quest_tiles_mask = _quest_tile_lay_out.FindById<RasterizerNode>("quest_tiles_mask");
      _no_quest_text = _no_quests.FindById<MultilineBitmapTextNode>("no_quest_text");
      _arrows_left_btn_arrow = _arrows_left_btn.FindById<ControlNode>("arrow");
      _arrows_right_btn_arrow = _arrows_right_btn.FindById<ControlNode>("arrow");
      _quest_tiles_ph = _quest_tiles_mask.FindById<ControlNode>("quest_tiles_ph");
      base.InitializeComponents();
    }

    private ControlNode _tile_holder_size;
    private ControlNode _tile_holder_size_v2;
    private LinearLayoutGroupNode _quest_tile_lay_out;
    private ButtonNode _arrows_left_btn;
    private ButtonNode _arrows_right_btn;
    private ControlNode _title;
    private ButtonNode _btn_close;
    private ControlNode _spinner_ph;
    private ControlNode _no_quests;
    private RasterizerNode _quest_tiles_mask;
    private MultilineBitmapTextNode _no_quest_text;
    private ControlNode _arrows_left_btn_arrow;
    private ControlNode _arrows_right_btn_arrow;
    private ControlNode _quest_tiles_ph;

    /// <summary>
    /// Builds the same tile-sized template that the pool factory in InitializeTableNode creates.
    /// </summary>
    private IScrollItem CreateQuestTemplateView() => new QuestTemplateView(Content.Game, new Rectangle(QuestTileSize));
  }
}
