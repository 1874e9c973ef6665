/*
 * Converts a feature DTO into a FeatureModel and a rendering DTO into a RenderingModel.
 */
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features.Model;

namespace BB.Features.FeaturedSystem.Features
{
	public interface IFeatureFactory
	{
		FeatureModel Create(FeatureDto feature);
		RenderingModel CreateRenderingModel(RenderingDto dto);
	}
}
