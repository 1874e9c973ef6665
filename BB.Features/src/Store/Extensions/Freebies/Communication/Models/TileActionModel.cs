/*
 * Abstract base with no members. The converter picks the concrete subtype for each collect action.
 */
namespace BB.Features.Store.Extensions.Freebies.Communication.Models
{
    internal abstract class TileActionModel
    {
        // empty class
    }
}
