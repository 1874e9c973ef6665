/*
 * Base of parsed deep links; the handler runs queued ones highest priority first.
 */
namespace BB.Features.DeepLinks.Common
{
    public abstract class DeepLinkInfoBase
    {
        public abstract DeepLinkHandlingPriority HandlingPriority { get; }
    }
}
