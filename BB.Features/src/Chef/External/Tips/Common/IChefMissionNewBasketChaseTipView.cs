/*
 * Tip view variant that is configured from a mission new basket chase tip model.
 */
using BB.Features.Chef.External.Tips.Models;

namespace BB.Features.Chef.External.Tips.Common;

internal interface IChefMissionNewBasketChaseTipView : IChefTipView
{
    void Configure(ChefMissionNewBasketChaseExternalTipModel model);
}
