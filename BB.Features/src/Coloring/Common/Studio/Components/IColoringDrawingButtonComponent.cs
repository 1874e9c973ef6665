/*
 * Selectable drawing button that raises single and double clicks. The double-click interval is set
 * in milliseconds.
 */
using System;

namespace BB.Features.Coloring.Common.Studio.Components;

internal interface IColoringDrawingButtonComponent : IColoringDrawingComponent
{
	event Action Clicked;

	event Action DoubleClicked;

	void SetupDoubleClick(int doubleClickIntervalMs);

	void SetSelected(bool isSelected);
}
