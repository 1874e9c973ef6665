/*
 * Immutable pair of a mission model and a read-only list of tip models, set once in the
 * constructor and exposed as readonly fields.
 */
using System.Collections.Generic;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.External.Tips.Models;

namespace BB.Features.Chef.Infrastructure.Communication
{
    public class ChefCollectMissionRewardsResult
    {
        public readonly ChefMissionModel Mission;
        public readonly IReadOnlyList<ChefExternalTipModel> Tips;

        public ChefCollectMissionRewardsResult(ChefMissionModel mission, IReadOnlyList<ChefExternalTipModel> tips)
        {
            Mission = mission;
            Tips = tips;
        }
    }
}
