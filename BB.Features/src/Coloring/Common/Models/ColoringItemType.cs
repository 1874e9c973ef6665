/*
 * Numbering starts at 1, so Big is 2, Super 3 and Mega 4, and zero has no name.
 */
namespace BB.Features.Coloring.Common.Models;

public enum ColoringItemType
{
	Normal = 1,
	Big,
	Super,
	Mega
}
