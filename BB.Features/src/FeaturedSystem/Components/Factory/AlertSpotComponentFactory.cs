/*
 * Builds AlertSpotComponent models from component DTOs, converting the rotation and pulse rates
 * from seconds into TimeSpan values.
 */
using System;
using BB.Features.FeaturedSystem.Actions;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Components.Factory
{
    public class AlertSpotComponentFactory : ComponentFactoryBase
    {
        public override ComponentType SupportedComponent => ComponentType.AlertSpot;

        public AlertSpotComponentFactory(IComponentActionsFactory actionsFactory) : base(actionsFactory)
        {
        }

        protected override ComponentModel Create(ComponentDto component, ComponentModel parent)
        {
            var data = component.data;

            // A null rate falls back to the model's default constant. For example, a missing
            // rotation_rate gives 7 seconds, while a pulse_rate of 3 gives 3 seconds.
            var rotationRate = TimeSpan.FromSeconds(data.rotation_rate ?? AlertSpotComponent.DefaultRotationRate);
            var pulseRate = TimeSpan.FromSeconds(data.pulse_rate ?? AlertSpotComponent.DefaultPulseRate);

            return new AlertSpotComponent(rotationRate, pulseRate);
        }
    }
}
