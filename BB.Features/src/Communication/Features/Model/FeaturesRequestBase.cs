/*
 * Empty subclass of AuthenticatedRequestBase used by the feature requests; it adds no members of
 * its own.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.Features.Model
{
  public class FeaturesRequestBase : AuthenticatedRequestBase
  {
  }
}
