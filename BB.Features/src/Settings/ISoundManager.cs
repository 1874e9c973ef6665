/*
 * Write-only switches for voice, music and sound; none of them can be read back.
 */
namespace BB.Features.Settings
{
    public interface ISoundManager
    {
        bool VoiceEnabled { set; }

        bool MusicEnabled { set;  }

        bool SoundEnabled { set; }
    }
}
