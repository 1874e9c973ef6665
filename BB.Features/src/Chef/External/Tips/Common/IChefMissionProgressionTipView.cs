/*
 * Public tip view variant that is configured from a mission progression tip model.
 */
using BB.Features.Chef.External.Tips.Common;
using BB.Features.Chef.External.Tips.Models;

namespace BB.Features.Chef.External.Tips.Common;

public interface IChefMissionProgressionTipView : IChefTipView
{
    void Configure(ChefMissionProgressionExternalTipModel model);
}
