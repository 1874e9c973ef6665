/*
 * Copies the account's bonus_rooms_on_map_enabled game flag into IsFeatureActive when user
 * settings are initialized from the account.
 */
using BB.Features.Communication.Authentication.Dto;
using BB.Features.FeatureSettings;
using BB.Features.User.Inventory;

namespace BB.Features.City.Bonus
{
    public class MapBonusCitiesFeatureSettings : BaseFeatureSettings, IMapBonusCitiesFeatureSettings, IUserSettingsInitializer
    {
        public void Initialize(AccountDto account)
        {
            IsFeatureActive = account.game.bonus_rooms_on_map_enabled;
        }
    }
}
