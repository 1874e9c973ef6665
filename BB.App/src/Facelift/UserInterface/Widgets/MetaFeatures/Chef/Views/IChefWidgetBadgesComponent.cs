/*
 * Declares a disposable badges component updated from a read-only collection of Badge values.
 */
using System;
using System.Collections.Generic;
using BB.Features.Chef.Domain.Models;
using BB.Features.FeaturedDocks.Models;

namespace BB.App.Facelift.UserInterface.Widgets.MetaFeatures.Chef.Views
{
    internal interface IChefWidgetBadgesComponent : IDisposable
    {
        void Update(IReadOnlyCollection<Badge> badges);
    }
}
