/*
 * Public tip view variant that is configured from a mission ready-to-collect tip model.
 */
using BB.Features.Chef.External.Tips.Common;
using BB.Features.Chef.External.Tips.Models;

namespace BB.Features.Chef.External.Tips.Common;

public interface IChefMissionReadyToCollectTipView : IChefTipView
{
    void Configure(ChefMissionReadyToCollectExternalTipModel model);
}
