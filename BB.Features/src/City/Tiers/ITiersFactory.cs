/*
 * Declares how a city's tiers are built from its model, its collection items and the game session.
 * The tiers come back as a read-only map keyed by an int.
 */
using System.Collections.Generic;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Models.Collections;

namespace BB.Features.City.Tiers
{
    public interface ITiersFactory
    {
        IReadOnlyDictionary<int, ITier> Create(
            CityModel cityModel,
            IReadOnlyList<CollectionItem> collectionItems,
            GameSession gameSession);
    }
}
