/*
 * Builds the overlay config directly, without the action-aware base factory. It copies alignment,
 * padding, background opacity, closability and the feature id into one component.
 */
using System;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Dto;

namespace BB.Features.FeaturedSystem.Components.Factory
{
    public class OverlayConfigComponentFactory : IComponentFactory
    {
        public ComponentType SupportedComponent => ComponentType.OverlayConfig;
        public ComponentModel CreateComponent(ComponentDto component, ComponentModel parent, ulong featureId)
        {
            // Only a close_on_action value of exactly 1 makes the overlay closable. Any other
            // value, including 0, does not.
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
	    /// Only "center" and "topLeft" are accepted, matched case-sensitively. Any other string, or
	    /// null, throws ArgumentOutOfRangeException.
	    /// </summary>
	    private OverlayConfigAlign GetAlign (string alignValue)
	    {
		    switch (alignValue)
		    {
				case "center":
					return OverlayConfigAlign.Center;
				case "topLeft":
					return OverlayConfigAlign.TopLeft;
				default:
					throw new ArgumentOutOfRangeException(nameof(alignValue));
			}
	    }
    }
}
