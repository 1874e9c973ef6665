/*
 * A parameterless Initialize for the default resource settings.
 */
namespace BB.Features.Resources.Remote.Default
{
    public interface IDefaultResourceSettingsInitializer
    {
        void Initialize();
    }
}
