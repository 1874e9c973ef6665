/*
 * Holds zoom-in and zoom-out buttons and two coefficients, one for a click and one for a hold,
 * plus the scale limits kept by ZoomInteractionSettingsBase. All fields are readonly, so they are
 * fixed once constructed.
 */
namespace BB.Features.Utils.TransformInteractions.Settings;

using BB.Features.Views.Components;

public class ButtonsZoomInteractionSettings : ZoomInteractionSettingsBase
{
    public readonly IButtonComponent ZoomInButtonNode;
    public readonly IButtonComponent ZoomOutButtonNode;
    public readonly float ZoomClickCoefficient;
    public readonly float ZoomHoldOnCoefficient;

    public ButtonsZoomInteractionSettings(IButtonComponent zoomInButtonNode, 
                                          IButtonComponent zoomOutButtonNode, 
                                          float zoomClickCoefficient, 
                                          float zoomHoldOnCoefficient,
                                          float minScale, 
                                          float maxScale) 
        : base(minScale, maxScale)
    {
        ZoomInButtonNode = zoomInButtonNode;
        ZoomOutButtonNode = zoomOutButtonNode;
        ZoomClickCoefficient = zoomClickCoefficient;
        ZoomHoldOnCoefficient = zoomHoldOnCoefficient;
    }
}
