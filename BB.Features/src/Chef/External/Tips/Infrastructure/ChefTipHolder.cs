/*
 * Holds the current tip models; the list starts as an empty array, not null.
 */
using System.Collections.Generic;
using BB.Features.Chef.External.Tips.Models;

namespace BB.Features.Chef.External.Tips.Infrastructure
{
    class ChefTipHolder : IChefTipHolder
    {
        public IReadOnlyList<ChefExternalTipModel> TipModels { get; set; } = new ChefExternalTipModel[] { };
    }
}
