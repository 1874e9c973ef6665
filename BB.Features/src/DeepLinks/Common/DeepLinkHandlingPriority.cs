/*
 * Ranks link handling priorities; the members take the implicit values 0, 1 and 2, so Low is the
 * default and High compares highest.
 */
namespace BB.Features.DeepLinks.Common
{
    public enum DeepLinkHandlingPriority
    {
        Low,
        Normal,
        High
    }
}
