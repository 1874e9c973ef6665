/*
 * Shared event channels for the coloring feature. The tutorial controller listens to
 * DrawingEditorOpened, which carries the editor view, and to DrawingEditorOpenFailed, which
 * cancels the tutorial.
 */
using BB.Features.Coloring.Common.DrawingEditor.Views;
using Core.Events;

namespace BB.Features.Coloring.Common.Utils
{
	internal class ColoringEventAggregator
	{
		public readonly EventSource DrawingEditorOpenFailed = new EventSource();

		public readonly EventSource<IColoringDrawingEditorPopupView> DrawingEditorOpened = new EventSource<IColoringDrawingEditorPopupView>();

		public readonly EventSource PainterSelected = new EventSource();

		public readonly EventSource DrawingAreaPainted = new EventSource();
	}
}
