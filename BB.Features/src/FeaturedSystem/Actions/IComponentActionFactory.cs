/*
 * Each factory names the one ActionType it builds and creates an ActionModel from a component, its
 * data DTO and a parent component.
 */
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Actions
{
	public interface IComponentActionFactory
	{
		ActionType SupportedActionType { get; }
		ActionModel Create(ComponentModel buildingComponent, ComponentDataDto componentDataDto, ComponentModel parentComponent);
	}
}
