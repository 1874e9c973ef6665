/*
 * Holds the duel finish module's identity and resource provider, plus result data that SetData
 * copies from a PvpDuelResultsModel.
 */
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Core.Modules;
using BB.Features.Pvp.Duel.Modules.DuelFinish;
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;

namespace BB.Features.Pvp.Duel.Modules.DuelFinish
{
    internal class PvpDuelFinishModuleInfoProvider : IPvpDuelFinishModuleInfoProvider
    {
        public PvpDuelFinishModuleInfoProvider(PvpModuleInfo info,
            IPvpModuleResourcesBundleIdsProvider resourcesProvider)
        {
            Info = info;
            ResourcesProvider = resourcesProvider;
        }

        public PvpModuleInfo Info { get; }
        public IPvpModuleResourcesBundleIdsProvider ResourcesProvider { get; }

        /// <summary>
        /// RewardSkins feeds the rewards component setup in PvpDuelFinishViewsFactory. All three
        /// properties keep their default null until SetData or a setter assigns them.
        /// </summary>
        public RewardModel[] RewardSkins { get; set; }
        public RewardModel[] ProcessedRewards { get; set; }
        public FeedpostModel Feedpost { get; set; }

        public void SetData(PvpDuelResultsModel model)
        {
            RewardSkins = model.RewardSkins;
            ProcessedRewards = model.ProcessedRewards;
            Feedpost = model.Feedpost;
        }
    }
}
