/*
 * Pack promo element that offers a new price until its expiration time, with the promo type fixed
 * to NewPrice.
 */
using System;
using BB.Features.PickPack.Communication.Dtos.GetData.Pack;

namespace BB.Features.PickPack.Communication.Models.Pack
{
	internal class NewPricePackElementModel : PackElementModel
	{
		public readonly int NewPrice;
		public readonly DateTime Expiration;

		public NewPricePackElementModel(int newPrice, DateTime expiration) : base(PackPromoType.NewPrice)
		{
			NewPrice = newPrice;
			Expiration = expiration;
		}
	}
}
