/*
 * Expiration check result: an array of feature ids returned by the server.
 */
namespace BB.Features.Communication.Features.Model
{
  public class ExpiredFeaturesResponse : FeaturesResponseBase
  {
    public ulong[] expiredFeatureIds;
  }
}
