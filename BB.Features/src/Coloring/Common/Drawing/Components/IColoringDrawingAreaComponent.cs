/*
 * One paintable area of a drawing. It reports whether it is painted and with which painter. It can
 * take a color, or a pattern plus its view, or be cleared.
 */
using BB.Features.Coloring.Common.Models.Palette;

namespace BB.Features.Coloring.Common.Drawing.Components;

internal interface IColoringDrawingAreaComponent
{
	bool IsPainted { get; }

	ColoringPainterModelBase Painter { get; }

	void DrawColor(ColoringPainterColorModel painter);

	void DrawPattern(ColoringPainterPatternModel painter, BB.Assets.IContentView patternView);

	void ClearDrawing();
}
