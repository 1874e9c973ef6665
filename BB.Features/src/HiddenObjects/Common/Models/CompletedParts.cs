/*
 * Bit flags; Level and Saga together give 3, and None is 0.
 */
using System;

namespace BB.Features.HiddenObjects.Common.Models
{
	[Flags]
	internal enum CompletedParts
	{
		None = 0,
		Level = 1,
		Saga = 2
	}
}
