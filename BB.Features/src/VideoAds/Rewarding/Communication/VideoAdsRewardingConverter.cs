/*
 * Converts a rewarding-success message into a VideoAdsRewardModel. The first infra entry's
 * rewardResult is deserialized as a JSON RewardDto array, and only that array's first element goes
 * through IRewardConverter. Extra entries at either level are logged and ignored. A result is
 * accepted only when its reward type is in SupportedRewardTypes. Each rejection is logged under
 * ClientServerContracts and makes TryConvert return false.
 */
using System.Linq;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Features.VideoAds.Rewarding.Models;
using BB.Logging;
using Newtonsoft.Json;

#nullable enable
namespace BB.Features.VideoAds.Rewarding.Communication
{
    internal class VideoAdsRewardingConverter : IVideoAdsRewardingConverter
    {
        private static readonly XLog.Logger Log = VideoAdsFeature.GetLogger("VideoAdsRewardingConverter");

        /// <summary>
        /// A converted reward of any other type, such as a type outside these three, is rejected
        /// and TryConvert returns false.
        /// </summary>
        private static readonly RewardType[] SupportedRewardTypes = { RewardType.Credits, RewardType.BoostDaubAlert, RewardType.BoostDoubleXp };

        private readonly IRewardConverter _rewardConverter;

        public VideoAdsRewardingConverter(IRewardConverter rewardConverter)
        {
            _rewardConverter = rewardConverter;
        }

        public bool TryConvert(VideoAdsRewardingSucceedDto dto,
                               out VideoAdsRewardModel? reward)
        {
            reward = null;

            // Example: an empty rewards array returns false, leaving reward null. With three
            // entries, an error is logged and only rewards[0] is converted.
            if (!dto.rewards.Any())
            {
                Log.Error(LogCategory.ClientServerContracts, $"Received no Video Ads rewarding dtos.");

                return false;
            }

            if (dto.rewards.Length > 1)
            {
                Log.Error(LogCategory.ClientServerContracts, $"Received multiple Video Ads rewarding dtos, converting only the first one.");
            }

            // The model is built even when this inner conversion fails. In that case the caller
            // gets false with a model whose Reward is null; the callers shown check the bool
            // first.
            bool succeeded = TryConvert(dto.rewards.First(), out RewardModel reward1);

            reward = new VideoAdsRewardModel(dto.viewId, reward1);

            return succeeded;
        }

        private bool TryConvert(VideoAdsRewardingInfraRewardDto dto,
                                out RewardModel? reward)
        {
            reward = null;

            RewardDto[] rewardDtos;

            try
            {
                // Only JsonException is caught here. Example: a rewardResult holding two reward
                // objects yields a two-element array, of which only the first is converted.
                rewardDtos = JsonConvert.DeserializeObject<RewardDto[]>(dto.rewardResult);
            }
            catch (JsonException)
            {
                Log.Error(LogCategory.ClientServerContracts, $"Cannot deserialize Video Ads rewarding dto.");

                return false;
            }

            if (!rewardDtos.Any())
            {
                Log.Error(LogCategory.ClientServerContracts, $"Video Ads rewarding dto contains no rewards.");

                return false;
            }

            if (rewardDtos.Length > 1)
            {
                Log.Error(LogCategory.ClientServerContracts, $"First Video Ads rewarding dto contains more than one reward, converting only the first one.");
            }

            // The type check runs after conversion. An unsupported reward is dropped and reward is
            // reset to null.
            reward = _rewardConverter.Convert(rewardDtos.First());

            if (!SupportedRewardTypes.Contains(reward.Type))
            {
                Log.Error(LogCategory.ClientServerContracts,
                    $"Video Ads rewarding dto contains reward of unsupported type, returning null value.");

                reward = null;

                return false;
            }

            return true;
        }
    }
}
