/*
 * Drives the coloring drawing editor popup. The constructor looks up its child nodes by id, turns
 * button clicks into the popup's own events and builds its tooltip, painters and gallery
 * components, so a presenter can drive the screen through text setters and named state switches.
 * ConfigureInteractions builds the pan and zoom interactor, which DeactivateInteractions and the
 * gallery show and hide handlers then toggle, so it has to run before any of them or they
 * dereference null. SetConfigureDrawingView supplies the drawing view that the interactor's
 * gesture handler clears touches on. Several methods return an IDisposable whose disposal undoes
 * what the call set.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Coloring.Common.Drawing.Views;
using BB.Features.Coloring.Common.DrawingEditor.Components;
using BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.Components;
using BB.Features.Coloring.Common.DrawingEditor.Painters.Components;
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.Coloring.Common.Tutorial.Common;
using BB.Features.Common.Extension;
using BB.Features.Utils;
using BB.Features.Utils.TransformInteractions;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Coloring.Common.DrawingEditor.Views {
  /// <summary>
  /// Also exposes tutorial anchor nodes through IColoringTutorialDrawingEditorElementsHolder,
  /// looked up by id each time they are read.
  /// </summary>
  internal class ColoringDrawingEditorPopupView : Popup<Unit>, IColoringDrawingEditorPopupView, IColoringTutorialDrawingEditorElementsHolder {
    private readonly ITransformInteractorFactory _transformInteractorFactory;
    private readonly ContainerNode _drawingPlaceholderWrapper;
    private readonly ContainerNode _drawingPlaceholder;
    private readonly AbstractScrollBarNode _zoomScrollBar;
    private readonly AbstractTextRendererNode _coloringItemsTextNode;
    private readonly AbstractTextRendererNode _paintedAreasTextNode;
    /// <summary>
    /// Every node found with the id tf_auto_paint_brushes shows the same auto-painted count; the
    /// constructor requires the list to be non-empty.
    /// </summary>
    private readonly List<AbstractTextRendererNode> _autoPaintedColoringItemsTextNodes;
    private readonly IControlComponentHolder _drawingStatusStates;
    private readonly IControlComponentHolder _undoButtonStates;
    private readonly IControlComponentHolder _redoButtonStates;
    private readonly IControlComponentHolder _autoPaintStates;
    private readonly IControlComponentHolder _autoPaintButtonStates;
    private readonly IControlComponentHolder _balanceButtonStates;
    private readonly IControlComponentHolder _missionRewardsBoxStates;
    private readonly ContainerNode _missionRewardsPlaceholder;
    private readonly IControlComponentHolder _paintSoundStates;

    /// <summary>
    /// Stays null until ConfigureInteractions assigns it.
    /// </summary>
    private ITransformInteractor _transformInteractor;

    /// <summary>
    /// Each event starts with an empty delegate, so it can be raised without a null check even when
    /// nothing has subscribed.
    /// </summary>
    public event Action SubmitButtonClicked = () => { };
    public event Action ShareButtonClicked = () => { };
    public event Action UndoButtonClicked = () => { };
    public event Action RedoButtonClicked = () => { };
    public event Action AutoPaintButtonClicked = () => { };
    public event Action ColoringItemBalanceButtonClicked = () => { };
    public event Action BackButtonClicked = () => { };
    public event Action GalleryButtonClicked = () => { };

    public ColoringDrawingEditorPopupView(
      ContainerNode rootNode,
      IHierarchicContentManager contentManager,
      ITransformInteractorFactory transformInteractorFactory,
      InputManager inputManager,
      Func<ContainerNode, IColoringPaintersComponent> drawingBoardColoringItemsComponentFactory,
      Func<ContainerNode, ColoringAutoPaintTooltipComponent> autoPaintTooltipComponentFactory,
      Func<ContainerNode, IColoringGalleryWidgetComponent> galleryWidgetComponentFactory
    ) : base(rootNode, contentManager) {
      _transformInteractorFactory = transformInteractorFactory;

      _drawingPlaceholderWrapper = _rootNode.FindByIdAndVerify<ContainerNode>("drawing_ph_wrapper");
      _drawingPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("drawing_ph");
      _zoomScrollBar = _rootNode.FindByIdAndVerify<AbstractScrollBarNode>("zoom_scroll_bar");
      _coloringItemsTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_brush_balance");
      _paintedAreasTextNode = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_areas");
      _drawingStatusStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("drawing_status_states");
      _undoButtonStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_undo");
      _redoButtonStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_redo");
      _autoPaintStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("auto_paint_states");
      _autoPaintButtonStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_auto_paint");
      // Unlike the single lookups, this collects every node sharing the id, and the verify call
      // rejects a null or empty result.
      _autoPaintedColoringItemsTextNodes = _rootNode.FindAllById<AbstractTextRendererNode>("tf_auto_paint_brushes").VerifyElementsNotNullOrEmpty("tf_auto_paint_brushes");
      _balanceButtonStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_brush_balance");
      _missionRewardsBoxStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("instant_reward_box_states");
      _missionRewardsPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("instant_reward_ph");
      _paintSoundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("paint_sounds");

      PaintersComponent = drawingBoardColoringItemsComponentFactory(_rootNode);

      DrawingRewardsComponent = _rootNode.FindAndWrapWithVisibleRewardsComponent("drawing_rewards");

      RecompleteTooltipComponent = new TooltipComponent(
        inputManager,
        _rootNode.FindByIdAndVerify<ContainerNode>("after_submit_tooltip"),
        _rootNode.FindByIdAndVerify<IControlComponentHolder>("after_submit_tooltip")
      );
      OutOfColoringItemTooltipComponent = new TooltipComponent(
        inputManager,
        _rootNode.FindByIdAndVerify<ContainerNode>("no_balance_tooltip"),
        _rootNode.FindByIdAndVerify<IControlComponentHolder>("no_balance_tooltip"),
        enableAutoHiding: true
      );

      // The tooltips, gallery widget, auto-paint tooltip and transform interactor are all
      // registered through AddOwnership.
      AddOwnership(RecompleteTooltipComponent);
      AddOwnership(OutOfColoringItemTooltipComponent);

      GalleryWidgetComponent = galleryWidgetComponentFactory(rootNode.FindById<ContainerNode>("gallery_panel"));
      // Pan and zoom are switched off while the gallery widget is shown and switched back on when
      // it hides.
      GalleryWidgetComponent.Shown += OnGalleryWidgetShown;
      GalleryWidgetComponent.Hidden += OnGalleryWidgetHidden;
      AddOwnership(GalleryWidgetComponent);

      // The btn_notification button raises AutoPaintButtonClicked, and btn_undo, btn_redo and
      // btn_brush_balance are also held as state holders for their availability.
      _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_submit").Clicked += () => SubmitButtonClicked();
      _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_share").Clicked += () => ShareButtonClicked();
      _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_undo").Clicked += () => UndoButtonClicked();
      _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_redo").Clicked += () => RedoButtonClicked();
      _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_notification").Clicked += () => AutoPaintButtonClicked();
      _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_brush_balance").Clicked += () => ColoringItemBalanceButtonClicked();
      _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_back").Clicked += () => BackButtonClicked();
      _rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_gallery").Clicked += () => GalleryButtonClicked();

      MiniGameUtils.AddProgressBarScale(_rootNode, null, null);

      // No reference to the auto-paint tooltip is kept; it is only created from the root node and
      // owned.
      AddOwnership(autoPaintTooltipComponentFactory(_rootNode));

      IgnoreBackButton();
    }

    public IColoringDrawingTouchView DrawingView { get; private set; }
    public IColoringPaintersComponent PaintersComponent { get; }
    public IVisibleRewardsComponent DrawingRewardsComponent { get; }
    public ITooltipComponent RecompleteTooltipComponent { get; }
    public ITooltipComponent OutOfColoringItemTooltipComponent { get; }
    public IColoringGalleryWidgetComponent GalleryWidgetComponent { get; }
    /// <summary>
    /// These anchors are found anew on every read, and DrawingNodes returns a fresh two-element
    /// array each time.
    /// </summary>
    public AbstractNode FilledAreasNode => _rootNode.FindById("ttl_filled_areas").VerifyElementNotNull("ttl_filled_areas");
    public AbstractNode PaintersNode => _rootNode.FindById("ttl_painters").VerifyElementNotNull("ttl_painters");
    public AbstractNode[] DrawingNodes =>
      new[] {
        _rootNode.FindById("ttl_drawing").VerifyElementNotNull("ttl_drawing"),
        _rootNode.FindById("color_data_selected_cont").VerifyElementNotNull("color_data_selected_cont")
      };
    public AbstractNode TabNode => _rootNode.FindById("ttl_tab").VerifyElementNotNull("ttl_tab");

    /// <summary>
    /// Set to true by SetInProgressAutoPaintButton and back to false when the disposable it returns
    /// is disposed.
    /// </summary>
    public bool IsAutoPaintInProgress { get; private set; }

    public void ConfigureInteractions(
      int touchThreshold,
      float touchZoomCoefficient,
      float wheelZoomCoefficient,
      int touchMoveStartTime,
      float touchMoveThreshold,
      float maxScale
    ) {

      // Touch, scroll bar and wheel zoom share the same maxScale, and the transform applies to the
      // drawing placeholder inside its wrapper.
      _transformInteractor = _transformInteractorFactory
        .CreateBuilder(_drawingPlaceholder, _drawingPlaceholderWrapper)
        .WithTouchZoom(touchZoomCoefficient, maxScale: maxScale)
        .WithScrollBarZoom(_zoomScrollBar, maxScale: maxScale)
        .WithWheelZoom(maxScale: maxScale, coefficient: wheelZoomCoefficient)
        .WithTouchMove(touchMoveStartTime, touchMoveThreshold, true)
        .Build();

      // When a touch pan or pinch zoom starts, any areas currently touched on the drawing view are
      // released, so a gesture does not also count as painting. Other interaction types are
      // ignored. DrawingView must already be set by then.
      _transformInteractor.UsingInteractionsChanged += t => {
        switch (t) {
          case TransformInteractionType.TouchMoving:
          case TransformInteractionType.TouchZooming:
            DrawingView.UntouchAreas();
            break;
        }
      };
      AddOwnership(_transformInteractor);
    }

    /// <summary>
    /// The view is placed inside the placeholder that the interactor moves and scales, while the
    /// fixed wrapper is given to it as its area node.
    /// </summary>
    public void SetConfigureDrawingView(IColoringDrawingTouchView view) {
      _drawingPlaceholder.AddWithScaling(view);
      DrawingView = view;
      DrawingView.SetAreaNode(_drawingPlaceholderWrapper);
    }

    public void SetColoringItemBalance(int value) {
      _coloringItemsTextNode.SetText(value.ToCommaSeparatedString());
    }

    public void SetPaintedAreas(int value, int total) {
      // For example, 3 painted out of 10 shows "3/10".
      _paintedAreasTextNode.SetText($"{value}/{total}");
    }

    public void SetDrawingStatus(ColoringDrawingStatus status, bool initial = false) {
      // The enum's numeric value forms the state name, e.g. status 2 gives "status_2", or
      // "status_2_initial" when initial is true, so renumbering the enum changes which state is
      // used.
      _drawingStatusStates.ToState($"status_{(int)status}{(initial ? "_initial" : "")}");
    }

    public void SetUndoButtonAvailability(bool isEnabled) {
      _undoButtonStates.ToState(isEnabled ? "up" : "dis");
    }

    public void SetRedoButtonAvailability(bool isEnabled) {
      _redoButtonStates.ToState(isEnabled ? "up" : "dis");
    }

    public void SetAutoPaintButtonAvailability(bool isEnabled) {
      _autoPaintButtonStates.ToState(isEnabled ? "up" : "dis");
    }

    /// <summary>
    /// The caller owns the returned disposable; disposing it removes the view from the placeholder.
    /// </summary>
    public IDisposable AddMissionRewardsViewModal(IContentView view) {
      _missionRewardsPlaceholder.AddChild(view);
      return new Disposable(() => {
        _missionRewardsPlaceholder.RemoveChild(view);
      });
    }

    /// <summary>
    /// Disposing only clears IsAutoPaintInProgress; the button keeps the in_progress state until
    /// SetAutoPaintButtonAvailability sets it again.
    /// </summary>
    public IDisposable SetInProgressAutoPaintButton() {
      IsAutoPaintInProgress = true;
      _autoPaintButtonStates.ToState("in_progress");
      return new Disposable(() => {
        IsAutoPaintInProgress = false;
      });
    }

    public void SetAutoPaintedAreas(int value) {
      var text = value.ToString();
      _autoPaintedColoringItemsTextNodes.ForEach(n => {
        n.SetText(text);
      });
    }

    /// <summary>
    /// Disposal sets IsActive to true whatever it was before, and the gallery handlers write the
    /// same flag.
    /// </summary>
    public IDisposable DeactivateInteractions() {
      _transformInteractor.IsActive = false;
      return new Disposable(() => {
        _transformInteractor.IsActive = true;
      });
    }

    public void AnimateAutoPaint() {
      _autoPaintStates.ToState("animate");
    }

    public void SwitchBalanceButton(bool isBalanceNotEmpty) {
      // An empty balance switches the button to "up2" instead of "up".
      _balanceButtonStates.ToState(isBalanceNotEmpty ? "up" : "up2");
    }

    /// <summary>
    /// The returned task follows the box's transition to request_open, so awaiting it waits for
    /// that state change.
    /// </summary>
    public Task RequestOpenMissionRewardsBoxAsync() {
      return _missionRewardsBoxStates.ToStateAsync("request_open");
    }

    public Task OpenMissionRewardsBoxAsync() {
      return _missionRewardsBoxStates.ToStateAsync("open");
    }

    public void CloseMissionRewardsBox() {
      _missionRewardsBoxStates.ToState("close");
    }

    /// <summary>
    /// Going through "default" first means every call enters "paint" anew, even when the holder is
    /// already in that state.
    /// </summary>
    public void PlayPaint() {
      _paintSoundStates.ToState("default");
      _paintSoundStates.ToState("paint");
    }

    protected override CancelResult OnBackButton() {
      // The event is raised before the base handling decides the cancel result.
      BackButtonClicked();
      return base.OnBackButton();
    }

    private void OnGalleryWidgetShown() {
      _transformInteractor.IsActive = false;
    }

    private void OnGalleryWidgetHidden() {
      _transformInteractor.IsActive = true;
    }

    /// <summary>
    /// Explicit implementation that forwards to the popup's inherited WaitUntilShowedAsync.
    /// </summary>
    Task IColoringDrawingEditorPopupView.WaitUntilShowedAsync() {
      return WaitUntilShowedAsync();
    }
  }
}
