/*
 * Declares a processor with a single Start call; teardown goes through IDisposable.Dispose.
 */
using System;

namespace BB.Features.DailyWheel.Views.Fireworks
{
    public interface IFireworksProcessor : IDisposable
    {
        void Start();
    }
}
