/*
 * Common abstract base for every interaction settings type; it holds no data.
 */
namespace BB.Features.Utils.TransformInteractions.Settings;

public abstract class InteractionSettingsBase
{
    protected InteractionSettingsBase()
    {
    }
}
