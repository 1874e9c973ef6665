/*
 * Tip view variant that is configured from a mission started tip model.
 */
using BB.Features.Chef.External.Tips.Models;

namespace BB.Features.Chef.External.Tips.Common;

internal interface IChefMissionStartedTipView : IChefTipView
{
    void Configure(ChefMissionStartedExternalTipModel model);
}
