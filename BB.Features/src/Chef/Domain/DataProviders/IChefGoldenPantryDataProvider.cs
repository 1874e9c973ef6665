/*
 * Golden pantry state: a read-only model, a current pantry pass that any holder of the interface
 * can also replace through its setter, and a counter of pantry pass tooltip shows.
 */
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Infrastructure;

namespace BB.Features.Chef.Domain.DataProviders
{
    internal interface IChefGoldenPantryDataProvider
    {
        // Queries
        ChefGoldenPantryModel Model { get; }
        ChefPantryPassModel CurrentPantryPass { get; set; }
        ChefTooltipsShowsCounter PantryPassTooltipsShowsCounter { get; }
    }
}
