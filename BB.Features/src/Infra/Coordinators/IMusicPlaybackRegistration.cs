using System;

namespace BB.Features.Infra.Coordinators
{
    /// <summary>
    /// A playback's place in the coordinator; disposing it unregisters the playback.
    /// </summary>
    public interface IMusicPlaybackRegistration : IDisposable
    {
    }
}
