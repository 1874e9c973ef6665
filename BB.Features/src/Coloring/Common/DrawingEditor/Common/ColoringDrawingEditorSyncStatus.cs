/*
 * Outcome of a drawing sync. Failed is the zero value, so a default-initialized status reads as
 * Failed.
 */
namespace BB.Features.Coloring.Common.DrawingEditor.Common;

internal enum ColoringDrawingEditorSyncStatus
{
	Failed,
	Succeed,
	Skipped
}
