/*
 * Pick converter for rounds with no pick data: it ignores the spin result and returns the shared
 * empty model.
 */
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.SelectionGames.Models;

namespace BB.Slots.Features.SelectionGames.Services
{
	internal class EmptySelectionPickConverter : ISelectionPickConverter<EmptySelectionPickModel>
	{
		public EmptySelectionPickModel Convert(SpinResultModel spinResult)
		{
			return EmptySelectionPickModel.Instance;
		}
	}
}
