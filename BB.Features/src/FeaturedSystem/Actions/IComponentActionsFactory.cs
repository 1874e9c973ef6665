/*
 * It has the same Create signature as the per-type action factory but names no
 * SupportedActionType.
 */
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Actions
{
	public interface IComponentActionsFactory
	{
		ActionModel Create(ComponentModel buildingComponent, ComponentDataDto componentDataDto, ComponentModel parentComponent);
	}
}
