/*
 * Builds a time counter component from the DTO's start, stop, tick rate, descriptive text flag and
 * counter type.
 */
using System;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features.Model;
using BB.MonosyneExt;

namespace BB.Features.FeaturedSystem.Components.Factory
{
	public class TimeCounterComponentFactory : ComponentFactoryBase
	{
		private const int DefaultRate = 1;

		public TimeCounterComponentFactory(IComponentActionsFactory actionsFactory)
			: base(actionsFactory)
		{
		}

		public override ComponentType SupportedComponent => ComponentType.TimeCounter;

		protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
		{
			var componentDataDto = component.data;
			// A missing start or stop falls back to the current time, read separately for each
			// when the component is created.
			var start = componentDataDto.start.HasValue ? componentDataDto.start.Value.ToDateTime() : Time.Now;
			var stop = componentDataDto.stop.HasValue ? componentDataDto.stop.Value.ToDateTime() : Time.Now;
			// The rate is in seconds. A missing rate or -1 gives 1 second, and any other value is
			// used as it is, so 5 gives 5 seconds and 0 gives 0.
			var rate = componentDataDto.rate == -1 ?
				TimeSpan.FromSeconds(DefaultRate) : TimeSpan.FromSeconds(componentDataDto.rate ?? DefaultRate);
			var isDescriptive = componentDataDto.showDescriptiveText ?? false;
			// Type 1 maps to TimeCounterType value 1, and every other value, including a missing
			// one, maps to 0.
			var timeType = (TimeCounterType)(componentDataDto.type == 1 ? 1 : 0);

			return new TimeCounterComponent(start, stop, rate, isDescriptive, timeType);
		}
	}
}
