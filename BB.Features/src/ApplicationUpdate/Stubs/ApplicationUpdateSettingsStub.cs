/*
 * Settings that report the update feature as disabled, with an empty config URL and an empty stage
 * name.
 */
namespace BB.Features.ApplicationUpdate.Stubs
{
    internal sealed class ApplicationUpdateSettingsStub : IApplicationUpdateSettings
    {
        public bool Enabled => false;

        public string ConfigUrl => string.Empty;

        public string StageName => string.Empty;
    }
}
