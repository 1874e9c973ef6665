/*
 * Redraw contract that every drawing view inherits, both the plain one and the touch one.
 */
namespace BB.Features.Coloring.Common.DrawingEditor.Common;

public interface IColoringDrawingRefresher
{
	void Refresh();
}
