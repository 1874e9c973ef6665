/*
 * Flag values are powers of two so parts can combine; for example, Drawing | Page is 3.
 */
using System;

namespace BB.Features.Coloring.Common.Models;

[Flags]
internal enum ColoringCompletedPart
{
	None = 0,
	Drawing = 1,
	Page = 2,
	Studio = 4
}
