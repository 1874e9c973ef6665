/*
 * Sets up user settings and featured docks from the first account record a data enumerator yields.
 * Each settings initializer gets the account before the featured docks collector gets the game's
 * docks and timestamp. An enumerator that yields nothing leaves both untouched.
 */
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.FeaturedDocks;
using BB.Utils;

namespace BB.Features.User.Inventory
{
    public class AccountDataProvider : IRequestCollector<AccountDto>
    {
        private readonly IUserSettingsInitializer[] _settingsInitializers;
        private readonly IFeaturedDocksCollector _featuredDocksCollector;

        public AccountDataProvider(IUserSettingsInitializer[] settingsInitializers,
            IFeaturedDocksCollector featuredDocksCollector)
        {
            _settingsInitializers = settingsInitializers;
            _featuredDocksCollector = featuredDocksCollector;
        }

        public void Collect(IDataEnumerator<AccountDto> enumerator)
        {
            // Only the first account is used; any further records are ignored.
            var account = enumerator.Enumerate().FirstOrDefault();

            if (account != null)
            {
                _settingsInitializers.ForEach(i => i.Initialize(account));
                _featuredDocksCollector.Collect(account.game.featuredDocks, account.game.timestamp);
            }
        }
    }
}
