/*
 * Extends a drawing area with a Clicked event, an integer id and a settable auto-painted flag.
 */
using System;

namespace BB.Features.Coloring.Common.Drawing.Components;

internal interface IColoringDrawingAreaTouchComponent : IColoringDrawingAreaComponent
{
	event Action Clicked;

	int Id { get; }

	bool IsAutoPainted { get; set; }
}
