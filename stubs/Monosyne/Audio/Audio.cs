// Stand-in for the Monosyne game engine: audio voices and players. They keep their settings and state; no sound is made.
using System.Collections.Generic;

namespace Monosyne.Audio
{
    public enum VoiceCategory
    {
        SFX,
        BGM,
        UI
    }


    public enum SourceVoiceState
    {
        Stopped,
        Playing,
        Paused
    }


    public class AudioVoice
    {
        public AudioVoice(VoiceCategory category)
        {
            Category = category;
        }


        public VoiceCategory Category { get; }

        public float Volume { get; set; } = 1f;

        /// <summary>Whether the voice plays; nothing plays, so it stays stopped.</summary>
        public SourceVoiceState State { get; set; } = SourceVoiceState.Stopped;
    }


    /// <summary>The voices of one kind, one per category.</summary>
    public class VoiceManager
    {
        private readonly Dictionary<VoiceCategory, AudioVoice> _voices = new Dictionary<VoiceCategory, AudioVoice>();


        public IEnumerable<AudioVoice> ManagedVoices => _voices.Values;


        public AudioVoice GetVoice(VoiceCategory category)
        {
            if (!_voices.TryGetValue(category, out AudioVoice voice))
            {
                voice = new AudioVoice(category);
                _voices[category] = voice;
            }

            return voice;
        }
    }
}


namespace Monosyne.AudioPlayers
{
    public enum PlayerState
    {
        Stopped,
        PlayingSound,
        Paused
    }
}
