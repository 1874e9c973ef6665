/*
 * Sealed holder for a user's first and last name.
 */
namespace BB.Features.Communication.Authentication.Model
{
    public sealed class AuthUserInfoData
    {
        public string firstName;
        public string lastName;
    }
}
