/*
 * Gathers the video popup flags, read from dynamic config at construction, together with the sound
 * setting taken live from SoundSettings.
 */
namespace BB.Features.Video
{
    using BB.Features.Settings;
    using global::DynamicConfig;

    public class VideoSettings
    {
        private readonly SoundSettings _soundSettings;

        public VideoSettings(SoundSettings soundSettings, IDynamicConfig dynamicConfig)
        {
            // The three config flags are read once, so config changes made after construction are
            // not seen. SoundEnabled, by contrast, is read again on every access.
            VideoEnabled = dynamicConfig.Get<bool>("game:video_popup_enabled");
            VideoInvalidateOnGamePause = dynamicConfig.Get<bool>("game:video_invalidate_on_game_pause");
            ScreenOnEnabled = dynamicConfig.Get<bool>("game:video_popup_screen_on_enabled");
            _soundSettings = soundSettings;
        }

        public bool VideoEnabled { get; }

        public bool VideoInvalidateOnGamePause { get; }

        public bool ScreenOnEnabled { get; }

        public bool SoundEnabled => _soundSettings.SoundEnabled;
    }
}
