/*
 * Stores the lower and upper scale bounds shared by every zoom settings type, exactly as the
 * derived constructor passes them.
 */
namespace BB.Features.Utils.TransformInteractions.Settings;

public abstract class ZoomInteractionSettingsBase : InteractionSettingsBase
{
    public readonly float MinScale;
    public readonly float MaxScale;

    protected ZoomInteractionSettingsBase(float minScale, float maxScale)
    {
        MinScale = minScale;
        MaxScale = maxScale;
    }
}
