/*
 * Pairs two pantry pass tooltip configurations, one for the featured dock expiration tooltip and
 * one for the ready-in tooltip; the constructor stores both references without any null check.
 */
namespace BB.Features.Chef.Domain.Models
{
    public class ChefPantryPassTooltipsDataModel
    {
        public readonly ChefPantryPassTooltipConfigModel FeaturedDockExpirationConfig;
        public readonly ChefPantryPassTooltipConfigModel FeaturedDockReadyInConfig;
        
        public ChefPantryPassTooltipsDataModel(ChefPantryPassTooltipConfigModel featuredDockExpirationConfig, ChefPantryPassTooltipConfigModel featuredDockReadyInConfig)
        {
            FeaturedDockExpirationConfig = featuredDockExpirationConfig;
            FeaturedDockReadyInConfig = featuredDockReadyInConfig;
        }
    }
}
