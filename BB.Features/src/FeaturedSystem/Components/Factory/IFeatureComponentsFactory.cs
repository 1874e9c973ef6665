/*
 * Turns an array of component DTOs for one feature id into an array of component models.
 */
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Components.Factory
{
	public interface IFeatureComponentsFactory
	{
		ComponentModel[] Create(ComponentDto[] components, ulong featureId);
	}
}
