using System;
using Core.App;

namespace BB.Features.Bootstrap
{
    /// <summary>
    /// The host application: paused and resumed like any app, and stopped when it leaves the
    /// foreground for good.
    /// </summary>
    public interface IBingoApp : IApp
    {
        event Action Stopped;
    }
}
