/*
 * Result of a pack purchase that did not go through: the feature models sent back and the number
 * of points still missing.
 */
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.PickPack.Communication.Dtos.GetData;
using BB.Features.PickPack.Communication.Models.Pack;

namespace BB.Features.PickPack.Communication.Models
{
	internal class FailedBuyPackModel
	{
		public readonly FeatureModel[] Features;
		public readonly int MissingPoints;

		public FailedBuyPackModel(FeatureModel[] features, int missingPoints)
		{
			Features = features;
			MissingPoints = missingPoints;
		}
	}
}
