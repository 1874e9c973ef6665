/*
 * Defines two shared event values, Mute and Unmute. The private constructor makes them the only
 * instances, so receivers can tell them apart by reference.
 */
using BB.Controllers;

// ReSharper disable InconsistentNaming
namespace BB.Features.Albums.Common.Layout
{
    public class AlbumMusicEvent : IEvent
    {
        #region Constructors

        private AlbumMusicEvent()
        {
        }

        #endregion

        #region Static Area

        public static readonly AlbumMusicEvent Mute = new AlbumMusicEvent();
        public static readonly AlbumMusicEvent Unmute = new AlbumMusicEvent();

        #endregion
    }
}
