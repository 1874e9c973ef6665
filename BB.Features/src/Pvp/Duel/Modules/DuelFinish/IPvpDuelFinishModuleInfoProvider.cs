/*
 * Module info for the duel finish. It holds settable reward skins, processed rewards and a feed
 * post, and SetData takes a duel results model.
 */
namespace BB.Features.Pvp.Duel.Modules.DuelFinish
{
    using BB.Features.Feed.Model;
    using BB.Features.Models.Rewards;
    using BB.Features.Pvp.Core.Communication.Models;
    using BB.Features.Pvp.Core.Modules;

    internal interface IPvpDuelFinishModuleInfoProvider : IPvpModuleInfoProvider
    {
        RewardModel[] RewardSkins { get; set; }
        
        RewardModel[] ProcessedRewards { get; set; }

        FeedpostModel Feedpost { get; set; }

        void SetData(PvpDuelResultsModel model);
    }
}
