/*
 * Reads a feature's alert spot settings into flat properties. It takes the first AlertSpot
 * component of the feature, or the shared Default, and copies its rotation and pulse rates. It
 * then looks in that component's sub components for the first Button. If that button's action is a
 * link, its feature id becomes LinkFeatureId; otherwise LinkFeatureId stays 0. The Disabled setter
 * forwards to that button and does nothing when no button was found.
 */
using System.Linq;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.Modules.Button.Components;

namespace BB.Features.FeaturedSystem.AlertSpot
{
    public class AlertSpotComponentFacade : IAlertSpotComponentFacade
    {
        public ImpressionModel ImpressionModel { get; }
        public ulong LinkFeatureId { get; }

        public System.TimeSpan RotationRate { get; }
        public System.TimeSpan PulseRate { get; }

        public bool Disabled
        {
            set { if (_buttonComponent != null) _buttonComponent.Disabled = value; }
        }

        private readonly ButtonComponent _buttonComponent;

        public AlertSpotComponentFacade(FeatureModel feature)
        {
            ImpressionModel = feature.ImpressionModel;
            // The `as` cast applies to the FirstOrDefault result, so a matching entry that is not
            // an AlertSpotComponent also falls back to Default, the same as no match at all.
            var alertSpotComponent = feature.Components.FirstOrDefault(c => c.Type == ComponentType.AlertSpot)
                                     as AlertSpotComponent ?? AlertSpotComponent.Default;

            RotationRate = alertSpotComponent.RotationRate;
            PulseRate = alertSpotComponent.PulseRate;

            if (alertSpotComponent.SubComponents != null)
            {
                _buttonComponent = alertSpotComponent.SubComponents
                    .FirstOrDefault(c => c.Type == ComponentType.Button) as ButtonComponent;

                if (_buttonComponent != null && _buttonComponent.Action is LinkAction linkAction)
                {
                    LinkFeatureId = linkAction.FeatureId;
                }
            }
        }
    }
}
