/*
 * Content view of a video player: callers set its URL and size, drive Play, Pause, Stop and Mute,
 * and hear the user's play, pause and mute clicks through events.
 */
using System;

using Monosyne;

using BB.Assets;
using BB.Features.Analytics.GameInstrumentation.Video;

namespace BB.Features.Video.Player
{
    public interface IVideoPlayerView : IContentView
    {
        event Action PlayClicked;
        event Action PauseClicked;
        event Action<bool> MuteClicked;

        IVideoPlayerInstrumentation VideoPlayerInstrumentation { get; set; }

        /// <summary>
        /// Url and Size are write-only, so callers must keep their own copies of these values.
        /// </summary>
        string Url { set; }
        Size Size { set; }
        bool Mute { get; set; }

        void Play();
        void Pause();
        void Stop();
    }
}
