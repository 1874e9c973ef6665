/*
 * Immutable holder for a single flag that tells whether the badges board is shown.
 */
namespace BB.Features.Models
{
	public class BadgesBoardModel
	{
		public readonly bool Visible;
		public BadgesBoardModel(bool visible)
		{
			Visible = visible;
		}
	}
}
