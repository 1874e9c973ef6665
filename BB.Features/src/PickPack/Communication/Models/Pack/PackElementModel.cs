/*
 * Base for pack promo elements; it records only which promo type each element is.
 */
using BB.Features.PickPack.Communication.Dtos.GetData.Pack;

namespace BB.Features.PickPack.Communication.Models.Pack
{
	internal class PackElementModel
	{
		public readonly PackPromoType Type;

		public PackElementModel(PackPromoType type) => Type = type;
	}
}
