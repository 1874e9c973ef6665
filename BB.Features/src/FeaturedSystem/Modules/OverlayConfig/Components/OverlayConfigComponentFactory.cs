/*
 * Turns an OverlayConfig DTO into an OverlayConfigComponent. It copies the paddings and opacity,
 * maps the align string to an enum and the close flag to a bool, and stamps the given feature id
 * on the result.
 */
using System;
using BB.Features.FeaturedSystem.Components.Factory;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Modules.OverlayConfig.Components
{
    public class OverlayConfigComponentFactory : IComponentFactory
    {
        public ComponentType SupportedComponent => ComponentType.OverlayConfig;

        public ComponentModel CreateComponent(ComponentDto component, ComponentModel parent, ulong featureId)
        {
            // CanBeClosed is true only when close_on_action is exactly 1; 0, 2 or any other value
            // gives an overlay that cannot be closed.
            return new OverlayConfigComponent(ComponentType.OverlayConfig)
            {
                Align = GetAlign(component.data.align),
                HorizontalPadding = component.data.h_padding,
                VerticalPadding = component.data.v_padding,
                BackgroundOpacity = component.data.bg_alpha,
                CanBeClosed = component.data.close_on_action == 1,
                FeatureId = featureId
            };
        }

        /// <summary>
        /// Matching is case-sensitive, so values such as "Center" or "top_left" fall through and
        /// throw, which aborts creation of the component.
        /// </summary>
        private OverlayConfigAlign GetAlign(string alignValue)
        {
            switch (alignValue)
            {
                case "center":
                    return OverlayConfigAlign.Center;
                case "topLeft":
                    return OverlayConfigAlign.TopLeft;
            }

            throw new ArgumentOutOfRangeException(nameof(alignValue));
        }
    }
}
