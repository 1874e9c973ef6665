/*
 * Read-only update settings: an enabled flag, a config URL and a stage name.
 */
namespace BB.Features.ApplicationUpdate
{
    public interface IApplicationUpdateSettings
    {
        bool Enabled { get; }

        string ConfigUrl { get; }

        string StageName { get; }
    }
}
