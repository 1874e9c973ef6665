/*
 * Wheel zoom settings: a zoom coefficient, an OnlyIfMouseInViewPort flag and the inherited min and
 * max scale, all readonly after construction.
 */
namespace BB.Features.Utils.TransformInteractions.Settings;

public class WheelZoomInteractionSettings : ZoomInteractionSettingsBase
{
    public readonly float ZoomCoefficient;
    public readonly bool OnlyIfMouseInViewPort;
    
    public WheelZoomInteractionSettings(float zoomCoefficient, bool onlyIfMouseInViewPort, float minScale, float maxScale)
        : base(minScale, maxScale)
    {
        ZoomCoefficient = zoomCoefficient;
        OnlyIfMouseInViewPort = onlyIfMouseInViewPort;
    }
}
