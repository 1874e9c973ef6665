/*
 * Each factory names the one ComponentType it supports and builds a ComponentModel from its DTO,
 * the parent model and a feature id.
 */
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Components.Factory
{
	public interface IComponentFactory
	{
		ComponentType SupportedComponent { get; }
		ComponentModel CreateComponent(ComponentDto component, ComponentModel parent, ulong featureId);
	}
}
