/*
 * The tournament redeem popup. It raises collect and play events, exposes a rewards container with
 * its sizes, and takes a rank and rewards.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Models.Rewards;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;
using System;

namespace BB.Features.DailyTournaments.Views
{
    public interface ITournamentRedeemPopup : IContentViewWithResult<Unit>, IDisposableOwner, ICancallable
    {
        event Action Collect;
        event Action Play;

        ContainerNode RewardsContainer { get; }
        Size RewardsContainerSize { get; }
        Size RewardSize { get; }

        /// <summary>
        /// Both With methods return the popup interface, so calls can be chained.
        /// </summary>
        ITournamentRedeemPopup WithRank(int rank);
        ITournamentRedeemPopup WithRewards(RewardModel[] rewards);
    }
}
