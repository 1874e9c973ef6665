/*
 * Binds zoom to a scroll bar node, with an IsInverted flag and the scale limits inherited from
 * ZoomInteractionSettingsBase, all readonly.
 */
namespace BB.Features.Utils.TransformInteractions.Settings;

using Monosyne.Scene.V3.Widgets;

public class ScrollBarZoomInteractionSettings : ZoomInteractionSettingsBase
{
    public readonly AbstractScrollBarNode ScrollBarNode;
    public readonly bool IsInverted;

    public ScrollBarZoomInteractionSettings(AbstractScrollBarNode scrollBarNode, bool isInverted, float minScale, float maxScale)
        : base(minScale, maxScale)
    {
        ScrollBarNode = scrollBarNode;
        IsInverted = isInverted;
    }
}
