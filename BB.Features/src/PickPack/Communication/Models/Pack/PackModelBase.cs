/*
 * Shared root of pack models: id, purchase type and promo elements, all set once. Each subclass
 * passes its own fixed purchase type, so PurchaseType tells a consumer which subclass to expect.
 */
using System.Collections.Generic;
using BB.Features.PickPack.Communication.Dtos.GetData.Pack;

namespace BB.Features.PickPack.Communication.Models.Pack
{
	internal abstract class PackModelBase
	{
		public readonly int Id;
		public readonly PackPurchaseType PurchaseType;
		public readonly IReadOnlyList<PackElementModel> PackElements;


		protected PackModelBase(int id, PackPurchaseType purchaseType, IReadOnlyList<PackElementModel> packElements)
		{
			Id = id;
			PurchaseType = purchaseType;
			PackElements = packElements;
		}
	}
}
