/*
 * Duplicates-pack state sent after a purchase. Unlike DuplicatesPackModel, every field is
 * readonly, and Max and Current are nullable, so a consumer must check HasValue before reading
 * them. Like DuplicatesPackModel, the constructor takes current before max.
 */
using System.Collections.Generic;
using BB.Features.PickPack.Communication.Dtos.GetData.Pack;

namespace BB.Features.PickPack.Communication.Models.Pack
{
	internal class UpdatedDuplicatesPackModel : PackModelBase
	{
		public readonly int? Max;
		public readonly int? Current;
		public readonly int ReadyForPurchasePacks;

		public UpdatedDuplicatesPackModel(int id, IReadOnlyList<PackElementModel> packElements, int? current, int? max, int readyForPurchasePacks)
                                                : base(id, PackPurchaseType.Duplicates, packElements)
		{
			Current = current;
			Max = max;
			ReadyForPurchasePacks = readyForPurchasePacks;
		}
	}
}
