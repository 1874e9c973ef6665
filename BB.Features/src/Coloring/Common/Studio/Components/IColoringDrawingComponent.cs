/*
 * Studio component that binds a drawing model to a plain drawing view and shows the drawing.
 */
using BB.Features.Coloring.Common.Drawing.Views;
using BB.Features.Coloring.Common.Models.Drawing;

namespace BB.Features.Coloring.Common.Studio.Components;

internal interface IColoringDrawingComponent
{
	void SetupDrawing(ColoringDrawingModel drawingModel, IColoringDrawingView drawingView);

	void ShowDrawing();
}
