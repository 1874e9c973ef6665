/*
 * Keeps the game's three audio submix voices in step with the sound settings: each flag sets its
 * voice's volume to full or silent. The constructor applies the current values and subscribes to
 * changes. Dispose unsubscribes and leaves the volumes as they were.
 */
using BB.Features.Composition.Infra;
using Monosyne;
using Monosyne.Audio;
using System;

namespace BB.Features.Settings
{
    public class SoundManager : ISoundManager, IRootScopeInitializer, IDisposable
    {
        private const float VolumeOn = 1f;
        private const float VolumeOff = 0f;

        private readonly Game _game;
        private readonly SoundSettings _settings;

        public SoundManager(Game game, SoundSettings settings)
        {
            _game = game;
            _settings = settings;
            Initialize();
        }

        /// <summary>
        /// Voice, music and sound map to the UI, BGM and SFX voice categories.
        /// </summary>
        public bool VoiceEnabled { set => ChangeVoiceVolume(VoiceCategory.UI, value); }
        public bool MusicEnabled { set => ChangeVoiceVolume(VoiceCategory.BGM, value); }
        public bool SoundEnabled { set => ChangeVoiceVolume(VoiceCategory.SFX, value); }

        public void Initialize()
        {
            // These assignments use the implicit conversion of SettingProperty<bool> to bool,
            // which reads the stored field.
            VoiceEnabled = _settings.VoiceEnabled;
            MusicEnabled = _settings.MusicEnabled;
            SoundEnabled = _settings.SoundEnabled;
            // Handlers are added on every run, and Dispose removes one subscription of each.
            _settings.VoiceEnabled.ValueChanged += VoiceEnabledOnValueChanged;
            _settings.MusicEnabled.ValueChanged += MusicEnabledOnValueChanged;
            _settings.SoundEnabled.ValueChanged += SoundEnabledOnValueChanged;
        }

        public void Dispose()
        {
            _settings.VoiceEnabled.ValueChanged -= VoiceEnabledOnValueChanged;
            _settings.MusicEnabled.ValueChanged -= MusicEnabledOnValueChanged;
            _settings.SoundEnabled.ValueChanged -= SoundEnabledOnValueChanged;
        }
        
        private void VoiceEnabledOnValueChanged(bool enabled)
        {
            VoiceEnabled = enabled;
        }

        private void MusicEnabledOnValueChanged(bool enabled)
        {
            MusicEnabled = enabled;
        }

        private void SoundEnabledOnValueChanged(bool enabled)
        {
            SoundEnabled = enabled;
        }

        private void ChangeVoiceVolume(VoiceCategory category, bool enabled)
        {
            // The voice is looked up on every change rather than cached.
            var voice = _game.AudioSupport.SubmixVoiceManager.GetVoice(category);
            voice.Volume = enabled ? VolumeOn : VolumeOff;
        }
    }
}
