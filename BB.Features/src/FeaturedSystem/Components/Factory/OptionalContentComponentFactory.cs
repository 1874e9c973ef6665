/*
 * Builds an optional content component holding the DTO's visible flag.
 */
using System;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Components.Factory
{
	public class OptionalContentComponentFactory : ComponentFactoryBase
	{
		public OptionalContentComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
		{
		}

		public override ComponentType SupportedComponent => ComponentType.OptionalContent;
		
		protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
		{
			var data = component.data;
			// Missing data is rejected with an InvalidComponentException naming the component's
			// feature component id, before the visible flag is read.
			if (data == null)
			{
				var exceptionMessage = String.Format("Component[{0}] has no data!", component.feature_component_id);
				throw new InvalidComponentException(ComponentType.OptionalContent, exceptionMessage);
			}
			
			return new OptionalContentComponent(component.data.visible);
		}
	}
}
