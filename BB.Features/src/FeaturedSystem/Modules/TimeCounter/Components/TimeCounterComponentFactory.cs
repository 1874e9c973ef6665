/*
 * Turns a time counter DTO into a TimeCounterComponent and fills gaps with defaults: a missing
 * start or stop becomes Time.Now, and the descriptive-text flag defaults to false.
 */
using System;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;
using BB.MonosyneExt;

namespace BB.Features.FeaturedSystem.Modules.TimeCounter.Components
{
    public class TimeCounterComponentFactory : ComponentFactoryBase
    {
        public TimeCounterComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
        {
        }

        public override ComponentType SupportedComponent => ComponentType.TimeCounter;

        private const int DefaultRate = 1;

        protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
        {
            var data = component.data;

            var start = data.start?.ToDateTime() ?? Time.Now;
            var stop = data.stop?.ToDateTime() ?? Time.Now;

            // A null rate or -1 gives the one-second default; any other value is taken as seconds,
            // so 5 gives five seconds.
            var rate = data.rate != -1 ? TimeSpan.FromSeconds(data.rate ?? DefaultRate) : TimeSpan.FromSeconds(DefaultRate);;

            var descriptive = data.showDescriptiveText ?? false;

            // Only 1 maps to enum value 1; every other value maps to 0.
            var type = (TimeCounterType) (data.type == 1 ? 1 : 0);

            return new TimeCounterComponent(start, stop, rate, descriptive, type);
        }
    }
}
