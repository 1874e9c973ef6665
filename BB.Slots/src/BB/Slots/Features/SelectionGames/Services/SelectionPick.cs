/*
 * Result of one pick: the model converted for the round, paired with the raw spin result it was
 * converted from.
 */
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.SelectionGames.Models;

namespace BB.Slots.Features.SelectionGames.Services
{
	internal class SelectionPick<TModel> where TModel : ISelectionPickModel
	{
		public readonly TModel PickModel;
		public readonly SpinResultModel RawModel;

		public SelectionPick(TModel pickModel, SpinResultModel rawModel)
		{
			PickModel = pickModel;
			RawModel = rawModel;
		}
	}
}
