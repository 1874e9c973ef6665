/*
 * Painter palette panel, built as a table component over IColoringPaintersTableModel.
 */
using System;
using BB.Features.Coloring.Common.Drawing.Components;
using BB.Features.Coloring.Common.DrawingEditor.Painters.Common;
using BB.Features.Infra;
using BB.Features.Views.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Coloring.Common.DrawingEditor.Painters.Components;

internal interface IColoringPaintersComponent : ITableComponent<IColoringPaintersTableModel>
{
	event Action<int> TabButtonClicked;

	event Action PreviousPageButtonClicked;

	event Action NextPageButtonClicked;

	ContainerNode BuyPackPlaceholder { get; set; }

	/// <summary>
	/// Typed as a drawing area component, so the selected painter can be drawn with the same
	/// DrawColor and DrawPattern calls used on drawing areas.
	/// </summary>
	IColoringDrawingAreaComponent SelectedPainterComponent { get; }

	ICountdownComponent CountdownComponent { get; }

	void SetSelectedTab(int index);

	void SetTitle(string value);

	void SetPanelAvailability(bool isAvailable);

	void SetNavigationButtonsAvailability(bool isAvailable);

	/// <summary>
	/// toLeft and isBack are separate booleans passed in together. The task completes when the
	/// switch animation ends, and AnimateUnlockAsync works the same way.
	/// </summary>
	System.Threading.Tasks.Task AnimateSwitchAsync(bool toLeft, bool isBack);

	System.Threading.Tasks.Task AnimateUnlockAsync();
}
