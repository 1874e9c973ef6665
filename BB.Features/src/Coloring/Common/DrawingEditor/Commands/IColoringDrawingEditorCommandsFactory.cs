/*
 * Creates IRevertableCommand objects for the drawing editor.
 */
using BB.Features.Coloring.Common.Drawing.Components;
using BB.Features.Coloring.Common.DrawingEditor.Common;
using BB.Features.Coloring.Common.DrawingEditor.Views;
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.Coloring.Common.Models.Palette;
using BB.Utils.RevertableCommands;
using BB.Controllers;
using Monosyne;

namespace BB.Features.Coloring.Common.DrawingEditor.Commands;

internal interface IColoringDrawingEditorCommandsFactory
{
	/// <summary>
	/// Paints one touch area with the given painter inside the given drawing context.
	/// </summary>
	IRevertableCommand CreateDrawAreaCommand(ColoringDrawingContext coloringDrawingContext, IColoringDrawingAreaTouchComponent areaComponent, ColoringPainterModelBase painter);

	/// <summary>
	/// Auto-paints a whole array of area models rather than a single component. It takes a float
	/// delay in milliseconds, a frame pulse, the editor popup and a view context.
	/// </summary>
	IRevertableCommand CreateAutoPaintCommand(IColoringDrawingEditorPopupView drawingEditorPopupView, ColoringDrawingContext coloringDrawingContext, ColoringDrawingAreaModel[] areasModels, float delayMs, IFramePulse framePulse, IViewContext viewContext);
}
