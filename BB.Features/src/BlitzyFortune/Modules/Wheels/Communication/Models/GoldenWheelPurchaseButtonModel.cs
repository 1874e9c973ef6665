/*
 * Pairs a rendering model for a purchase button with a product SKU string; the constructor sets
 * both, and they stay read-only.
 */
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models
{
	internal class GoldenWheelPurchaseButtonModel
	{
		public readonly RenderingModel RenderingModel;
		public readonly string ProductSku;

		public GoldenWheelPurchaseButtonModel(RenderingModel renderingModel, string productSku)
		{
			RenderingModel = renderingModel;
			ProductSku = productSku;
		}
	}
}
