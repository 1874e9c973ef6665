/*
 * Frame-pulse-driven timer whose start, update and stop events each carry a TimeSpan and the
 * promo.
 */
using System;
using Monosyne;

namespace BB.Bingo.Room.Common.Promo
{
    internal interface IPromoTimer : IDisposable
    {
        event Action<TimeSpan, IPromo> Updated;
        
        event Action<TimeSpan, IPromo> Started;
        
        event Action<TimeSpan, IPromo> Stopped;
        
        void Start(IFramePulse framePulse);

        void Stop();
    }
}
