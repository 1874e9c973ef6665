/*
 * Yields the resource path strings needed to cook a given dish. The sequence may be produced
 * lazily.
 */
using System.Collections.Generic;
using BB.Features.Chef.Domain.Models;

namespace BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure
{
    internal interface IChefCookingResourcesPathsProvider
    {
        IEnumerable<string> GetPaths(DishModel dish);
    }
}
