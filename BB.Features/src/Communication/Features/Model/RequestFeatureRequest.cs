/*
 * Asks for a single feature by its unsigned 64-bit fid.
 */
namespace BB.Features.Communication.Features.Model
{
    public class RequestFeatureRequest: FeaturesRequestBase
    {
        public ulong fid;
    }
}
