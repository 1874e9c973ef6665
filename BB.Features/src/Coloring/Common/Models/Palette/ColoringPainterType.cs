/*
 * Numbering starts at 1: Color is 1 and Pattern is 2, so zero matches neither.
 */
namespace BB.Features.Coloring.Common.Models.Palette;

internal enum ColoringPainterType
{
	Color = 1,
	Pattern
}
