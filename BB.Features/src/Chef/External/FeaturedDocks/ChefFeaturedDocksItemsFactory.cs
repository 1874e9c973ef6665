/*
 * Builds a featured dock Item for a chef from a data model and an optional expiry timer. It maps
 * the model's badge type to at most one display badge and adds an expiry or expired badge from the
 * timer. It copies the bonus, pantry pass, garden and mission data onto the item. The icon
 * resource path is set only when the item reports itself available.
 */
using System.Collections.Generic;
using BB.Features.Chef.External.PantryPass;
using BB.Features.Chef.Infrastructure;
using BB.Features.FeaturedDocks.Models;
using static BB.Features.FeaturedDocks.Models.CardInfo;
using BB.Features.Utils;
using BB.MonosyneExt;

namespace BB.Features.Chef.External.FeaturedDocks
{
    internal class ChefFeaturedDocksItemsFactory : IChefFeaturedDocksItemsFactory
    {
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly IChefPantryPassTooltipsModelProvider _pantryPassTooltipsModelProvider;
        
        public ChefFeaturedDocksItemsFactory(IChefResourcesPathResolver pathResolver, IChefPantryPassTooltipsModelProvider pantryPassTooltipsModelProvider)
        {
            _pathResolver = pathResolver;
            _pantryPassTooltipsModelProvider = pantryPassTooltipsModelProvider;
        }

        public Item Create(int chefId, FeaturedDocksDataModel dataModel, long? timer)
        {
            var badges = new List<Badge>();
            
            // Only New, Arrow, Label and CookFirstTime are copied from the model; any other badge
            // type adds nothing here. Expiry badges come only from the timer below.
            switch (dataModel.BadgeType)
            {
                case BadgeType.New:
                    badges.Add(new Badge(BadgeType.New));
                    break;
                
                case BadgeType.Arrow:
                    badges.Add(new Badge(BadgeType.Arrow));
                    break;
                
                case BadgeType.Label:
                    badges.Add(new Badge(BadgeType.Label));
                    break;
                
                case BadgeType.CookFirstTime:
                    badges.Add(new Badge(BadgeType.CookFirstTime));
                    break;
            }
            
            // The timer is converted with ToDateTime and compared to Time.Now. A future time adds
            // an ExpiredIn TimeBadge carrying that time, which the badge component counts down to.
            // An equal or past time adds Expired directly.
            if (timer != null)
            {
                var expirationTime = ((long)timer).ToDateTime();
                badges.Add(expirationTime > Time.Now
                    ? new TimeBadge(BadgeType.ExpiredIn, expirationTime)
                    : new Badge(BadgeType.Expired));
            }

            // When GoldenPantry is null, the tooltips, pantry passes and pantry pass benefit are
            // all left null.
            var item = new Item(badges)
                {
                    IconWrapperResourcePath = _pathResolver.GetFeaturedDockIconWrapperPath(),
                    IsVisible = true,
                    Bonus = dataModel.Bonus,
                    TooltipsPantryPass = dataModel.GoldenPantry != null ? _pantryPassTooltipsModelProvider.GetTooltipsModel(dataModel.GoldenPantry) : null,
                    ChefPantryPasses = dataModel.GoldenPantry?.PantryPasses,
                    ChefPantryPassBenefit = dataModel.GoldenPantry?.PantryPassBenefit,
                    GardenStatus = dataModel.GardenStatus,
                    ChefMissionStatus = dataModel.ChefMissionStatus != null
                        ? new ChefMissionInfoModel(dataModel.ChefMissionStatus)
                        : null
                };

            // When the item is not available, ResourcePath is left unset and only the wrapper path
            // is filled in.
            if (item.IsAvailable)
            {
                item.ResourcePath = _pathResolver.GetFeaturedDockIconPath(chefId);  
            }

            return item;
        }
    }
}
