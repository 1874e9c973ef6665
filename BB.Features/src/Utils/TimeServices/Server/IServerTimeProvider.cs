using System;

namespace BB.Features.Utils.TimeServices.Server
{
    /// <summary>
    /// The current time as the server counts it.
    /// </summary>
    public interface IServerTimeProvider : ITimeProvider
    {
        DateTime Now { get; }
    }
}
