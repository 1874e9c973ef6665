/*
 * Disposable component that updates the dock icon from a read-only collection of badges.
 */
using System;
using System.Collections.Generic;
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.Chef.External.FeaturedDocks
{
    internal interface IChefDockIconBadgesComponent : IDisposable
    {
        void Update(IReadOnlyCollection<Badge> badges);
    }
}
