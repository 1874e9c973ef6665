/*
 * Input for JokerController. The reward's options give the allowed item ids plus the feature id
 * and uid sent with the exchange. FeatureId is used to fetch the joker data.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Joker.Controllers
{
    public class JokerControllerParams
    {
        public readonly RewardModel Reward;
        public readonly int FeatureId;
        public readonly JokerFeatureType FeatureType;

        public JokerControllerParams(RewardModel reward, int featureId, JokerFeatureType featureType)
        {
            Reward = reward;
            FeatureId = featureId;
            FeatureType = featureType;
        }
    }
}
