/*
 * Tip view variant that is configured from a garden tip model.
 */
using BB.Features.Chef.External.Tips.Models;

namespace BB.Features.Chef.External.Tips.Common;

internal interface IChefGardenTipView : IChefTipView
{
    void Configure(ChefGardenExternalTipModel model);
}
