/*
 * Features response that also names one expired feature by its id and uid.
 */
namespace BB.Features.Communication.Features.Model
{
    public class ImpressionResponse: FeaturesResponseBase
    {
        public ulong expired_feature_id;
        public ulong expired_feature_uid;
    }
}
