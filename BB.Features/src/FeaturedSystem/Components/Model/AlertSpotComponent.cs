/*
 * Holds an alert spot's rotation and pulse intervals. The default constants are in seconds, and
 * Default is a shared instance built from them (7 s rotation, 10 s pulse) that the facade falls
 * back to.
 */
using System;
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.FeaturedSystem.Components.Model
{
    public class AlertSpotComponent : ComponentModel
    {
        public const int DefaultRotationRate = 7;
        public const int DefaultPulseRate = 10;
        public static readonly AlertSpotComponent Default = new AlertSpotComponent(TimeSpan.FromSeconds(DefaultRotationRate), TimeSpan.FromSeconds(DefaultPulseRate));
        public readonly TimeSpan RotationRate;
        public readonly TimeSpan PulseRate;

        public AlertSpotComponent(TimeSpan rotationRate, TimeSpan pulseRate) : base(ComponentType.AlertSpot)
        {
            RotationRate = rotationRate;
            PulseRate = pulseRate;
        }
    }
}
