/*
 * Holds one event source that reports restricted Facebook use to subscribers, tagged with the
 * source of that use.
 */
using Core.Events;

namespace BB.Features.SocialNetwork.Facebook
{
  public class FacebookEventAggregator
  {
    public readonly EventSource<FacebookUsageSource> FacebookUsageRestricted = new EventSource<FacebookUsageSource>();
  }
}
