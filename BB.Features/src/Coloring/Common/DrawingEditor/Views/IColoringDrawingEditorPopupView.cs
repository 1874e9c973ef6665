/*
 * Main drawing editor popup, with a Unit result. It raises events for each editor button and
 * exposes its parts: the touch drawing view, the painters panel, rewards, two tooltips and the
 * gallery widget. It also takes counters and per-button availability. Several members return an
 * IDisposable that scopes a temporary state, such as deactivated interactions, an in-progress
 * auto-paint button or a mission rewards modal. It also serves as a holder of tutorial elements.
 */
using System;
using BB.Assets;
using BB.Controllers;
using BB.Features.Coloring.Common.Drawing.Views;
using BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.Components;
using BB.Features.Coloring.Common.DrawingEditor.Painters.Components;
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.Coloring.Common.Tutorial.Common;
using BB.Features.Models.Rewards;
using BB.Features.Views.Components;
using Monosyne;
using System.Threading.Tasks;

namespace BB.Features.Coloring.Common.DrawingEditor.Views;

internal interface IColoringDrawingEditorPopupView : IContentViewWithResult<Unit>, IContentView, ContentSystem.Scenes.IDisposableOwner, IDisposable, ICancallable, IColoringTutorialDrawingEditorElementsHolder
{
	event Action SubmitButtonClicked;

	event Action ShareButtonClicked;

	event Action UndoButtonClicked;

	event Action RedoButtonClicked;

	event Action AutoPaintButtonClicked;

	event Action ColoringItemBalanceButtonClicked;

	event Action BackButtonClicked;

	event Action GalleryButtonClicked;

	IColoringDrawingTouchView DrawingView { get; }

	IColoringPaintersComponent PaintersComponent { get; }

	IVisibleRewardsComponent DrawingRewardsComponent { get; }

	ITooltipComponent RecompleteTooltipComponent { get; }

	ITooltipComponent OutOfColoringItemTooltipComponent { get; }

	IColoringGalleryWidgetComponent GalleryWidgetComponent { get; }

	/// <summary>
	/// Read-only flag, separate from the IDisposable that SetInProgressAutoPaintButton returns.
	/// </summary>
	bool IsAutoPaintInProgress { get; }

	/// <summary>
	/// All gesture tuning arrives in one call. touchThreshold and touchMoveStartTime are ints, and
	/// the remaining values are floats, so swapping two arguments of the same type still compiles.
	/// </summary>
	void ConfigureInteractions(int touchThreshold, float touchZoomCoefficient, float wheelZoomCoefficient, int touchMoveStartTime, float touchMoveThreshold, float maxScale);

	/// <summary>
	/// Takes the same touch view type that DrawingView exposes.
	/// </summary>
	void SetConfigureDrawingView(IColoringDrawingTouchView view);

	void SetColoringItemBalance(int value);

	/// <summary>
	/// Painted count against total, for example 12 of 40 areas.
	/// </summary>
	void SetPaintedAreas(int value, int total);

	void SetDrawingStatus(ColoringDrawingStatus status, bool initial = false);

	void SetUndoButtonAvailability(bool isEnabled);

	void SetRedoButtonAvailability(bool isEnabled);

	void SetAutoPaintButtonAvailability(bool isEnabled);

	IDisposable AddMissionRewardsViewModal(IContentView view);

	IDisposable SetInProgressAutoPaintButton();

	void SetAutoPaintedAreas(int value);

	IDisposable DeactivateInteractions();

	Task WaitUntilShowedAsync();

	void AnimateAutoPaint();

	void SwitchBalanceButton(bool isBalanceNotEmpty);

	Task RequestOpenMissionRewardsBoxAsync();

	Task OpenMissionRewardsBoxAsync();

	void CloseMissionRewardsBox();

	void PlayPaint();
}
