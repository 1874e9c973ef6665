/*
 * Helpers for comparing painters, checking which painters may fill an area, syncing button
 * selection states and gathering the painted areas of a drawing.
 */
using System.Linq;
using BB.Features.Coloring.Common.Drawing.Views;
using BB.Features.Coloring.Common.Models.Drawing;
using BB.Features.Coloring.Common.Models.Palette;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Coloring.Common.Utils
{
	internal static class ColoringUtils
	{
		/// <summary>
		/// Compares both Id and Type through ?., so two null painters count as the same.
		/// </summary>
		public static bool ArePaintersSame(ColoringPainterModelBase first, ColoringPainterModelBase second)
		{
			return first?.Id == second?.Id && first?.Type == second?.Type;
		}

		public static bool IsPainterAllowedForArea(ColoringPainterModelBase painter)
		{
			// Only Color and Pattern painters may fill an area; a null painter is refused.
			return painter != null && painter.Type.In(ColoringPainterType.Color, ColoringPainterType.Pattern);
		}

		public static void ChangeButtonState(AbstractButtonNode buttonNode, bool isSelected)
		{
			// Either the "up2" or the "selected" state counts as selected. For example, an "up2"
			// button asked to become selected is left alone, while asking it to deselect moves it
			// to "deselected".
			bool isSelectedAlready = buttonNode.StateMachine.GetActiveStates().Any(s => s.Id == "up2" || s.Id == "selected");
			if (isSelectedAlready == isSelected)
			{
				return;
			}

			buttonNode.ToState(isSelected ? "selected" : "deselected");
		}

		/// <summary>
		/// Keeps only the painted areas and copies each one's id, painter and auto-painted flag
		/// into a new model.
		/// </summary>
		public static ColoringDrawingAreaModel[] CollectPaintedAreas(this IColoringDrawingTouchView drawingView)
		{
			return drawingView.GetDrawingAreaComponents()
				.Where(a => a.IsPainted)
				.Select(a => new ColoringDrawingAreaModel(a.Id, a.Painter, a.IsAutoPainted))
				.ToArray();
		}
	}
}
