/*
 * Relays each Update call to every handler on Updated; the event starts as an empty delegate, so
 * Invoke needs no null check when nobody has subscribed.
 */
using System;

namespace BB.Features.FeaturedDocks.Infrastructure
{
    internal class FeaturedDockIconContextProvider : IFeaturedDockIconContextProvider
    {
        public void Update(FeaturedDockIconContext iconContext)
        {
            Updated.Invoke(iconContext);
        }

        public event Action<FeaturedDockIconContext> Updated = delegate { };
    }
}
