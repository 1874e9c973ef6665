/*
 * Implicit values 0 to 2; Locked, being 0, is the default.
 */
namespace BB.Features.HiddenObjects.Common.Models
{
	internal enum LevelStatus
	{
		Locked,
		Active,
		Completed
	}
}
