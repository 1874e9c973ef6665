/*
 * Stateless pick model shared as one instance; the private constructor stops other instances.
 */
namespace BB.Slots.Features.SelectionGames.Models
{
	internal class EmptySelectionPickModel : ISelectionPickModel
	{
		public static readonly EmptySelectionPickModel Instance = new EmptySelectionPickModel();

		private EmptySelectionPickModel()
		{
		}
	}
}
