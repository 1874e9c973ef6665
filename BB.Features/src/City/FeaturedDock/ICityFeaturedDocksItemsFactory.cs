/*
 * Declares a factory that builds a scene Item for a city's featured dock card from the city id, a
 * badge type, a card size and a flag for whether it sits in a dock.
 */
using BB.Controllers;
using BB.Features.FeaturedDocks.Models;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.City.FeaturedDock
{
    public interface ICityFeaturedDocksItemsFactory
    {
        Item Create(int cityId, CardInfo.BadgeType badgeType, CardInfo.Size size, bool isDock);
    }
}
