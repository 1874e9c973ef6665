/*
 * Numbers the kinds of static data with explicit values 0 to 18, one per member, so each member's
 * integer stays fixed even if members are reordered or new ones are inserted.
 */
namespace BB.Features.Communication.StaticData.Model
{
    public enum DataType
    {
        PlatformConfig = 0,
        Shop = 1,
        Achievement = 2,
        Language = 3,
        City = 4,
        Collection = 5,
        Dauber = 6,
        Powerup = 7,
        Frame = 8,
        Country = 9,
        Level = 10,
        Smily = 11,
        FacebookMessage = 12,
        CityAchievement = 13,
        CityConfig = 14,
        LocalNotification = 15,
        MapSection = 16,
        Config = 17,
        Slot = 18
    }
}
