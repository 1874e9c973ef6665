/*
 * Exposes the music playback used as background music for coloring.
 */
using BB.Features.Infra.Coordinators;

namespace BB.Features.Coloring.Common.Studio.Sounds;

public interface IColoringSoundPlayer
{
	IMusicPlayback BackgroundMusicPlayback { get; }
}
