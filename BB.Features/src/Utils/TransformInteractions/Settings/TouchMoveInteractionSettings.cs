/*
 * Holds a single readonly flag, IsDependsOnScale, for touch move interactions.
 */
namespace BB.Features.Utils.TransformInteractions.Settings;

public class TouchMoveInteractionSettings : InteractionSettingsBase
{
    public readonly bool IsDependsOnScale;

    public TouchMoveInteractionSettings(bool isDependsOnScale)
    {
        IsDependsOnScale = isDependsOnScale;
    }
}
