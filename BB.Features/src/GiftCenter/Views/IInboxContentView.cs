/*
 * Claim area of the inbox, organised per RewardType. It raises ClaimAll, Claim and RequestReward
 * events, and a caller drives headers, timers, gift state and gift visibility through its methods.
 * It takes its AnimationLayer from outside and can switch to a non-social layout.
 */
using BB.Assets;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Models.Rewards;
using ContentSystem.Scenes;
using Monosyne;
using System;
using System.Threading.Tasks;

namespace BB.Features.GiftCenter.Views
{
	public interface IInboxContentView : IContentView, IDisposableOwner, IDisposable
	{
		event Action<RewardType[]> ClaimAll;

		event Action<RewardType, bool> Claim;

		event Action<RewardType> RequestReward;

		void WithNonSocialFeaturesView();

		void WithAnimationLayer(AnimationLayer animationLayer);

		void UpdateHeader(string header, string regularHours, string boostedHours);

		void ClaimAllEnabled(bool enabled);

		void UpdateTimer(RewardType reward, TimeSpan timeSpan);

		void UpdateGiftState(RewardType reward, GiftDto gift);

		void ShowGifts(RewardType reward, GiftDto gift);

		void HideGifts();

		void HideTooltip();

		/// <summary>
		/// Awaitable collection of one gift for a reward type; the caller passes an extra int leave
		/// alongside the gift.
		/// </summary>
		Task CollectRewardAsync(RewardType reward, GiftDto gift, int leave);

		/// <summary>
		/// LoadingAll covers every reward type and Loading covers just one; each returns an
		/// IDisposable handle.
		/// </summary>
		IDisposable LoadingAll();

		IDisposable Loading(RewardType reward);
	}
}
