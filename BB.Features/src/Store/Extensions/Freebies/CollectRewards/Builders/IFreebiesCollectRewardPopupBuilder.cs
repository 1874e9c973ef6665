/*
 * Fluent builder for the freebies reward animation popup. AddRewardBox and AddVipAnimation return
 * the builder, so calls chain, and BuildAsync yields the popup inside an IOperationResult. The
 * builder is IDisposable, so its owner must dispose it once building is done.
 */
using BB.Features.Models.Rewards;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Views;
using BB.Features.Store.Extensions.Freebies.CollectRewards.Views.Popups;
using Monosyne.Scene.V3;
using System;
using System.Threading;
using System.Threading.Tasks;
using Core;

namespace BB.Features.Store.Extensions.Freebies.CollectRewards.Builders
{
    internal interface IFreebiesCollectRewardPopupBuilder : IDisposable
    {
        Task<IOperationResult<IFreebiesCollectRewardAnimationPopup>> BuildAsync(CancellationToken token);
        IFreebiesCollectRewardPopupBuilder AddRewardBox(RewardModel rewardModel, ContainerNode boxPlaceholder, bool isVipBox);
        IFreebiesCollectRewardPopupBuilder AddVipAnimation();
    }
}
