/*
 * Tip view variant that is configured from a mission cool-off tip model.
 */
using BB.Features.Chef.External.Tips.Models;

namespace BB.Features.Chef.External.Tips.Common;

internal interface IChefMissionCoolOffTipView : IChefTipView
{
    void Configure(ChefMissionCoolOffExternalTipModel model);
}
