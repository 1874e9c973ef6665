/*
 * Limit popup set up fluently for one of two cases: a maximum inventory limit for a reward type,
 * or an exceeded limit with an expiration time. Both calls return the popup itself.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Models.Rewards;
using ContentSystem.Scenes;
using Monosyne;
using System;

namespace BB.Features.GiftCenter.Views
{
	public interface IGiftLimitPopup : IContentViewWithResult<Unit>, IContentView, IDisposableOwner, IDisposable, ICancallable
	{
		IGiftLimitPopup WithMaxInventory(RewardType rewardType, int limit);

		IGiftLimitPopup WithLimitExceeded(RewardType rewardType, DateTime expirationTime);
	}
}
