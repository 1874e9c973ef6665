/*
 * Builds the coloring studio popup from its scene tree. Its sub-components and nodes are looked up
 * in the constructor, and clicks on buttons and components are raised again as the view's own
 * events, with drawing and tab clicks carrying their number. Callers then drive the view through
 * setters and async methods. Each async animation runs on the frame pulse taken from the root
 * node. The popup also exposes several nodes and state controllers by id as tutorial elements, and
 * these are looked up again on every property access.
 */
namespace BB.Features.Coloring.Common.Studio.Views {
  using System;
  using System.Collections.Generic;
  using System.Threading;
  using System.Threading.Tasks;
  using BB.Assets;
  using BB.Features.Coloring.Common.Studio.Components;
  using BB.Features.Coloring.Common.Studio.Sounds;
  using BB.Features.Coloring.Common.Tutorial.Common;
  using BB.Features.Common.Extension;
  using BB.Features.SaveUpGame;
  using BB.Features.Utils;
  using BB.Features.Views.Components;
  using BB.MonosyneExt;
  using BB.MonosyneExt.Actions;
  using BB.MonosyneExt.Utils;
  using BB.Utils;
  using Monosyne;
  using Monosyne.Actions;
  using Monosyne.Content;
  using Monosyne.Scene.Components;
  using Monosyne.Scene.V3;
  using Monosyne.Scene.V3.Widgets;
  using Monosyne.Utils;

  internal class ColoringStudioPopupView : Popup<Unit>, IColoringStudioPopupView,
                                           IColoringTutorialStudioElementsHolder {
    private readonly AbstractNode _albumNode;
    private readonly AbstractTextRendererNode _coloringItemCountTextNode;
    private readonly AbstractTextRendererNode _progressTextNode;
    private readonly ProgressBarNode _progressBarNode;
    private readonly IControlComponentHolder _flipPageStates;
    private readonly IControlComponentHolder _albumStates;
    private readonly IControlComponentHolder _balanceButtonStates;
    private readonly IControlComponentHolder _donationVisibilityStates;
    private readonly IFramePulse _framePulse;

    public event Action RulesButtonClicked = () => { };
    public event Action<int> DrawingClicked = _ => { };
    public event Action<int> DrawingDoubleClicked = _ => { };
    public event Action<int> TabClicked = _ => { };
    public event Action ColoringItemBalanceButtonClicked = () => { };
    public event Action DonationButtonClicked = () => { };

    public ColoringStudioPopupView(ContainerNode rootNode, IHierarchicContentManager contentManager)
        : base(rootNode, contentManager) {
      _albumNode = _rootNode.FindById("album_states").VerifyElementNotNull("album_states");
      _coloringItemCountTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_brush_balance");
      _progressBarNode = _rootNode.FindByIdAndVerify<ProgressBarNode>("progress");
      _progressTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_progress");
      _flipPageStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("flip_page");
      _albumStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("album_states");
      _balanceButtonStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_brush_balance");
      // The donation visibility controller is the "visibility" child of the "btn_donation_cont"
      // container, not a node at the root.
      _donationVisibilityStates = _rootNode.FindByIdAndVerify<ContainerNode>("btn_donation_cont")
                                           .FindByIdAndVerify<IControlComponentHolder>("visibility");

      // Nodes whose ids start with "drawing_" become preview buttons. Each click raises
      // DrawingClicked with the order number passed to the factory, and no second callback is
      // given.
      DrawingComponents = SaveUpComponentUtils.CreateDictionary<IColoringDrawingPreviewButtonComponent>(
          _rootNode, "drawing_", (orderNumber, node) => {
            var component = new ColoringDrawingPreviewButtonComponent(node);
            component.Clicked += () => DrawingClicked(orderNumber);
            return component;
          }, null);
      // The bonus button lives outside the drawing dictionary, so ShowDrawings and
      // SetupDoubleClick leave it alone.
      BonusDrawingComponent =
          new ColoringBonusDrawingButtonComponent(_rootNode.FindById("bonus_drawing")
                                                           .VerifyElementNotNull("bonus_drawing"));
      // Tabs are built the same way, but their click wiring sits in the second callback, which
      // receives the id, rather than in the factory.
      TabComponents = SaveUpComponentUtils.CreateDictionary<IColoringTabComponent>(
          _rootNode, "tab_", (_, node) => new ColoringTabComponent(node),
          (id, component) => { component.Clicked += () => TabClicked(id); });
      SelectedDrawingComponent =
          new ColoringSelectedDrawingComponent(_rootNode.FindByIdAndVerify<ContainerNode>("drawing_main_cont"));
      AlbumRewardsComponent = _rootNode.FindAndWrapWithVisibleRewardsComponent("event_reward_cont");
      SoundPlayer = new ColoringSoundPlayer(_rootNode);

      _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_info").Clicked += () => RulesButtonClicked();
      _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_brush_balance").Clicked +=
          () => ColoringItemBalanceButtonClicked();
      _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_donation").Clicked += () => DonationButtonClicked();

      // Frame pulse that advances the actions started by SetProgressAsync and FlipPageAsync.
      _framePulse = NodeUtils.GetFramePulse(rootNode);
      MiniGameUtils.AddProgressBarScale(_rootNode, null, null, "scale_pbar");
      HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_close"));
    }

    public IDictionary<int, IColoringDrawingPreviewButtonComponent> DrawingComponents { get; }

    public IColoringBonusDrawingButtonComponent BonusDrawingComponent { get; }

    public IDictionary<int, IColoringTabComponent> TabComponents { get; }

    public IColoringSelectedDrawingComponent SelectedDrawingComponent { get; }

    public IVisibleRewardsComponent AlbumRewardsComponent { get; }

    public IColoringSoundPlayer SoundPlayer { get; }

    /// <summary>
    /// This and the properties below search the tree on every read. The preview node is always the
    /// "drawing_1" one.
    /// </summary>
    public AbstractNode DrawingPreviewNode =>
        _rootNode.FindById("drawing_1").VerifyElementNotNull("drawing_1");

    public AbstractNode DrawingRewardsNode =>
        _rootNode.FindById("drawing_rewards").VerifyElementNotNull("drawing_rewards");

    public IControlComponentHolder DrawingRewardsStates =>
        _rootNode.FindById("drawing_rewards").FindByIdAndVerify<IControlComponentHolder>("visibility");

    public AbstractNode AlbumRewardsNode =>
        _rootNode.FindById("event_reward_cont").VerifyElementNotNull("event_reward_cont");

    public AbstractButtonNode GoToEditorButtonNode => _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_play");

    /// <summary>
    /// Each call subscribes DoubleClicked again for every drawing, so two calls raise
    /// DrawingDoubleClicked twice per double click. The handler passes the dictionary key as the
    /// drawing's number.
    /// </summary>
    public void SetupDoubleClick(int doubleClickIntervalMs) {
      DrawingComponents.ForEach(c => {
        c.Value.SetupDoubleClick(doubleClickIntervalMs);
        c.Value.DoubleClicked += () => DrawingDoubleClicked(c.Key);
      });
    }

    /// <summary>
    /// Sets the bar and the label at once, with no animation. The label shows the raw value, e.g.
    /// 40 gives "40".
    /// </summary>
    public void SetProgress(int value) {
      _progressBarNode.Numeric.Value = value;
      _progressTextNode.SetText(value.ToString());
    }

    /// <summary>
    /// Animates the bar and the label in parallel over the same duration. The label starts from the
    /// bar's current value cast to int, e.g. a bar at 40 moving to 75 counts linearly from 40 up to
    /// 75.
    /// </summary>
    public Task SetProgressAsync(int value, int durationMs, CancellationToken token) {
      return ActionUtils.StartActionAsync(
          new Monosyne.Actions.Parallel(new AbstractAction[] {
              new AnimateProgressBarValueAction(_progressBarNode, value, durationMs, MathHelper.LinearInterpolation,
                                                null, null),
              new AnimateTextLabelIntValueAction(_progressTextNode, (int)_progressBarNode.Numeric.Value, value,
                                                 durationMs, MathHelper.LinearIntInterpolationDelegate, null, null)
          }),
          _framePulse, token);
    }

    public void SetColoringItems(int value) {
      _coloringItemCountTextNode.SetText(value.ToCommaSeparatedString());
    }

    public void SetupDonationButton(bool isVisible) {
      // Hiding uses the "default" state.
      _donationVisibilityStates.ToState(isVisible ? "show" : "default");
    }

    /// <summary>
    /// Blocks input on the whole album node, which is also the node behind the album state
    /// controller.
    /// </summary>
    public void BlockControls(bool isBlocked) {
      _albumNode.BlockEvents = isBlocked;
    }

    /// <summary>
    /// Deselects the old tab and selects the new one alongside the page animation. The direction
    /// comes from comparing numbers: 2 to 4 flips forward, 4 to 2 flips backward, and equal numbers
    /// also flip backward.
    /// </summary>
    public Task FlipPageAsync(int previousTab, int nextTab, CancellationToken token) {
      return ActionUtils.StartActionAsync(
          new Monosyne.Actions.Parallel(new AbstractAction[] {
              new FuncAction(() => TabComponents[previousTab].SetSelected(false), true),
              new FuncAction(() => TabComponents[nextTab].SetSelected(true), true),
              _flipPageStates.ChangeStateAndWait(previousTab < nextTab ? "flip_forward" : "flip_backward")
          }),
          _framePulse, token);
    }

    /// <summary>
    /// Enables every preview button and the selected drawing, but not the bonus button.
    /// </summary>
    public void ShowDrawings() {
      DrawingComponents.ForEach(d => d.Value.ShowDrawing());
      SelectedDrawingComponent.ShowDrawing();
    }

    public Task CompleteAlbumAsync() {
      return _albumStates.ToStateAsync("album_complete");
    }

    /// <summary>
    /// A non-empty balance uses "up" and an empty one uses "up2".
    /// </summary>
    public void SwitchBalanceButton(bool isBalanceNotEmpty) {
      _balanceButtonStates.ToState(isBalanceNotEmpty ? "up" : "up2");
    }

    /// <summary>
    /// Explicit implementation that forwards to the popup base class's own WaitUntilShowedAsync.
    /// </summary>
    Task IColoringStudioPopupView.WaitUntilShowedAsync() {
      return WaitUntilShowedAsync();
    }
  }
}
