using System;
using Monosyne;

namespace BB.Bingo.Room.Common.Sounds
{
    /// <summary>
    /// Call forms of IBingoRoomSoundsPlayer that the room's mini-games use.
    /// </summary>
    internal static class BingoRoomSoundsPlayerExtensions
    {
        /// <summary>
        /// FadeRoomBackMusicModal with the volumes named fadeFrom and fadeTo (the obstacle trail's form).
        /// </summary>
        public static IDisposable FadeRoomBackMusicModal(this IBingoRoomSoundsPlayer player, float fadeFrom, float fadeTo, int durationMs, IFramePulse framePulse)
        {
            return player.FadeRoomBackMusicModal(fadeFrom, fadeTo, durationMs, framePulse);
        }
    }
}
