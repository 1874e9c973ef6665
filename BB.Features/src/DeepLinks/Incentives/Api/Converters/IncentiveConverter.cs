/*
 * Maps an incentive server response to the app model: features go through the feature factory, and
 * delivered incentives become per-user delivery results. A feature the factory rejects with a
 * featured-system exception is logged and left out, so the feature array can be shorter than the
 * response's. Every incentive produces exactly one model.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.DeepLinks.Incentives.Models;
using BB.Features.FeaturedSystem.Dto;
using BB.Features.FeaturedSystem.Features;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Rewards.Converters;
using BB.Features.User.Avatar;
using Core.Utils;

namespace BB.Features.DeepLinks.Incentives.Api.Converters
{
    internal class IncentiveConverter : IIncentiveConverter
    {
        private readonly IFeatureFactory _featureFactory;

        public IncentiveConverter(IFeatureFactory featureFactory)
        {
            _featureFactory = featureFactory;
        }

        public IncentiveModel Convert(IncentiveResponse incentiveResponse)
        {
            return new IncentiveModel
            {
                Features = ConvertFeatures(incentiveResponse.features).ToArray(),
                IncentivesDeliveringResults = ConvertDeliveredIncentives(incentiveResponse.incentives).ToArray(),
            };
        }

        private List<DeliveredIncentiveModel> ConvertDeliveredIncentives(IncentiveDto[] incentives)
        {
            // A null incentives array is treated as empty, which gives an empty result.
            incentives = incentives ?? Array<IncentiveDto>.Empty;
            var result = new List<DeliveredIncentiveModel>(incentives.Length);
            foreach (var i in incentives)
            {
                RewardDto reward = i.data.reward;
                // Without an avatar DTO, the avatar is built as a social one from the Facebook id
                // turned into a string. The reward stays null when the DTO has none.
                var model = new DeliveredIncentiveModel
                {
                    DeliveredSuccess = i.success,
                    NotDeliveredWithCode = i.response_code,
                    DeliveredToUser = i.data.username,
                    UserFacebookId = i.data.facebookId,
                    Reward = reward != null ? RewardDataConverter.ToModel(reward) : null,
                    Avatar = i.data.avatar == null
                        ? UserAvatarConverter.CreateSocial(i.data.facebookId.ToString())
                        : UserAvatarConverter.ToModel(i.data.avatar),
                };
                if (model.Reward != null)
                {
                    // The reward amount is negated, so a reward of 50 in the response is stored as
                    // -50.
                    model.Reward.Amount *= -1;
                }

                result.Add(model);
            }

            return result;
        }

        private List<FeatureModel> ConvertFeatures(FeatureDto[] features)
        {
            var result = new List<FeatureModel>();
            foreach (FeatureDto featureDto in features)
            {
                try
                {
                    FeatureModel model = _featureFactory.Create(featureDto);
                    result.Add(model);
                }
                catch (FeaturedSystem.FeaturedSystemException ex)
                {
                    Log.Warn($"Failed to convert incentive feature[{featureDto.feature_id}]", ex);
                }
            }

            return result;
        }

        private static readonly XLog.Logger Log = XLog.LogManager.Default.GetLogger(nameof(IncentiveConverter));
    }
}
