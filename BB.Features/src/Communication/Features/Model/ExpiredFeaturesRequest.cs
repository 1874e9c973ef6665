/*
 * Expiration check body; unlike the other feature requests, it derives directly from
 * AuthenticatedRequestBase.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Features.Model
{
  public class ExpiredFeaturesRequest : AuthenticatedRequestBase
  {
    public ulong[] featureIds;
  }
}
