/*
 * Disposable provider that derives the docks pantry pass tooltips model from a golden pantry
 * model.
 */
using System;
using BB.Features.Chef.Domain.Models;
using BB.Features.FeaturedDocks.Models;

namespace BB.Features.Chef.External.PantryPass
{
    internal interface IChefPantryPassTooltipsModelProvider : IDisposable
    {
        // Queries
        FeaturedDocksPantryPassTooltipsModel GetTooltipsModel(ChefGoldenPantryModel goldenPantryModel);
    }
}
