/*
 * Selectable tab that raises Clicked and shows whether it is selected.
 */
using System;

namespace BB.Features.Coloring.Common.Studio.Components;

internal interface IColoringTabComponent
{
	event Action Clicked;

	void SetSelected(bool isSelected);
}
