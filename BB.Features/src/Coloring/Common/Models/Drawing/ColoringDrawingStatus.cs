/*
 * Drawing states. Locked is the zero value, so a default status reads as Locked.
 */
namespace BB.Features.Coloring.Common.Models.Drawing;

internal enum ColoringDrawingStatus
{
	Locked,
	Empty,
	InProgress,
	ReadyToSubmit,
	Submitted
}
