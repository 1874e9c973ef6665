/*
 * Golden pantry data: pantry passes, tooltip settings for the featured dock expiration and
 * ready-in tips, an extra expiration time, a hide time before expiration, the pantry pass benefit,
 * and a times-up popup flag. Each tooltip config holds duration, threshold, count and per-show
 * threshold as ints. The benefit holds an id, an amount, end and next collect times as longs, a
 * tier id and a duration in seconds.
 */
using BB.Features.Chef.Infrastructure.Communication.Dto.Common;

namespace BB.Features.Chef.Infrastructure.Communication.Dto
{
    public class ChefGoldenPantryDto
    {
        public ChefPantryPassDto[] pantryPasses;
        public ChefTooltipsDataDto tooltipsData;
        public int expirationExtraTime;
        public int specialHideTimeBeforeExpiration;
        public PantryPassBenefitDto pantryPassBenefit;
        public ChefPopupsDataDto popups;
    }

    public class ChefTooltipsDataDto
    {
        public ChefTooltipsConfigDto featuredDockExpiration;
        public ChefTooltipsConfigDto featuredDockReadyIn;
    }
    
    public class ChefTooltipsConfigDto
    {
        public int showDuration;
        public int showThreshold;
        public int showCount;
        public int eachTimeShowThreshold;
    }
    
    public class PantryPassBenefitDto
    {
        public string id;
        public int amount;
        public long endTime;
        public long nextCollectTime;
        public int tierId;
        public int secondsDuration;
    }
    

    public class ChefPopupsDataDto
    {
        public bool showTimesUp;
    }
    
    
}
