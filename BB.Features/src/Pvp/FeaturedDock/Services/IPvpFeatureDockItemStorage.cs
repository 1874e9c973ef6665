/*
 * Holds one featured dock item DTO in a read-write property.
 */
using BB.Features.FeaturedDocks.Dtos;

namespace BB.Features.Pvp.FeaturedDock.Services
{
    internal interface IPvpFeatureDockItemStorage
    {
        ItemDto Item { get; set; }
    }
}
