/*
 * Builds the user's first and last name for the authentication request from an
 * IAuthUserInfoStorage. It returns null unless both names are present.
 */
using BB.Features.Communication.Authentication.Model;

namespace BB.Features.Communication.Authentication
{
    internal sealed class AuthUserInfoProvider : IAuthUserInfoProvider
    {
        private readonly IAuthUserInfoStorage _storage;

        public AuthUserInfoProvider(IAuthUserInfoStorage storage)
        {
            _storage = storage;
        }

        public AuthUserInfoData GetUserInfo()
        {
            var firstName = _storage.FirstName;
            var lastName = _storage.LastName;

            // Returns null if either name is null. An empty string still counts as present, so
            // only null drops the whole object rather than sending half a name.
            return firstName == null || lastName == null
                ? null
                : new AuthUserInfoData
                {
                    firstName = firstName,
                    lastName = lastName
                };
        }
    }
}
