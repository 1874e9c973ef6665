/*
 * Pack bought with duplicates, always typed Duplicates. Current is writable while Max and
 * ReadyForPurchasePacks are fixed, so progress can change without rebuilding the model.
 */
using System.Collections.Generic;
using BB.Features.PickPack.Communication.Dtos.GetData.Pack;

namespace BB.Features.PickPack.Communication.Models.Pack
{
	internal class DuplicatesPackModel : PackModelBase
	{
		public int Current { get; set; }
		public readonly int Max;
		public readonly int ReadyForPurchasePacks;

		public DuplicatesPackModel(int id, IReadOnlyList<PackElementModel> packElements, int current, int max, int readyForPurchasePacks) : base(id, PackPurchaseType.Duplicates, packElements)
		{
			Current = current;
			Max = max;
			ReadyForPurchasePacks = readyForPurchasePacks;
		}
	}
}
