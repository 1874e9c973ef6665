/*
 * Gets the three persisted sound flags from the application settings provider, defaulting each to
 * true. When a flag has no stored value, the default is written to storage at once.
 */
namespace BB.Features.Settings
{
    public class SoundSettings
    {
        public readonly SettingProperty<bool> VoiceEnabled;
        public readonly SettingProperty<bool> MusicEnabled;
        public readonly SettingProperty<bool> SoundEnabled;

        public SoundSettings(ApplicationSetttingsProvider settingsProvider)
        {
            VoiceEnabled = settingsProvider.GetOrCreateProperty<bool>("VoiceEnabled", true);
            MusicEnabled = settingsProvider.GetOrCreateProperty<bool>("MusicEnabled", true);
            SoundEnabled = settingsProvider.GetOrCreateProperty<bool>("SoundEnabled", true);
        }
    }
}
