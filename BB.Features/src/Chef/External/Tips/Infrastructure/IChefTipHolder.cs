/*
 * Holds the tip models as a settable read-only list, so writers replace the whole list.
 */
using System.Collections.Generic;
using BB.Features.Chef.External.Tips.Models;

namespace BB.Features.Chef.External.Tips.Infrastructure;

public interface IChefTipHolder
{
    IReadOnlyList<ChefExternalTipModel> TipModels { get; set; }
}
