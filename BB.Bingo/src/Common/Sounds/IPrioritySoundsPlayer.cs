/*
 * Extends the sound player with sound scenes added by integer priority and tag, and with bulk
 * pause, resume and unload.
 */
using System;
using BB.Assets;

namespace BB.Bingo.Common.Sounds
{
    public interface IPrioritySoundsPlayer : IBingoSoundPlayer, IDisposable
    {
        void UnloadSoundsScenes();

        void AddSoundsSceneByPriority(IContentView soundScene, int priority, string tag);

        void ResumePlayed();
        void PausePlayed();
    }
}
