/*
 * Touch zoom settings: one zoom coefficient plus the min and max scale stored by
 * ZoomInteractionSettingsBase.
 */
namespace BB.Features.Utils.TransformInteractions.Settings;

public class TouchZoomInteractionSettings : ZoomInteractionSettingsBase
{
    public readonly float ZoomCoefficient;

    public TouchZoomInteractionSettings(float zoomCoefficient, float minScale, float maxScale) 
        : base(minScale, maxScale)
    {
        ZoomCoefficient = zoomCoefficient;
    }
}
