/*
 * Pack bought with points at a fixed Price, with the purchase type always Points.
 */
using System.Collections.Generic;
using BB.Features.PickPack.Communication.Dtos.GetData.Pack;

namespace BB.Features.PickPack.Communication.Models.Pack
{
	internal class RegularPackModel : PackModelBase
	{
		public readonly int Price;
		
		public RegularPackModel(int id, IReadOnlyList<PackElementModel> packElements, int price) : base(id, PackPurchaseType.Points, packElements)
		{
			Price = price;
		}
	}
}
