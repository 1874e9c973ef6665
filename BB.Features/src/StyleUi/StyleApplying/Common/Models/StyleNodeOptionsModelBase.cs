/*
 * Common base type that every options model for a node type derives from.
 */
namespace BB.Features.StyleUi.StyleApplying.Common.Models
{
    public abstract class StyleNodeOptionsModelBase
    {
    }
}
