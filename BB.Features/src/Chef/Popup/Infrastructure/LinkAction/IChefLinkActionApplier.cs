/*
 * Exposes chef links and tries to map a link action to a chef page.
 */
using System.Collections.Generic;
using BB.Features.Chef.Popup.Common;

namespace BB.Features.Chef.Popup.Infrastructure.LinkAction
{
    internal interface IChefLinkActionApplier
    {
        IReadOnlyList<ChefLink> Links { get; }
        bool TryApply(ChefLinkAction linkAction, out ChefPage page);
    }
}
