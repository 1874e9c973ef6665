/*
 * Adds a lookup to AuthenticationResponse that returns the first account whose OAuth type matches,
 * or null when none matches.
 */
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Authentication.Model;

namespace BB.App.Login
{
    internal static class AuthenticationResponseExtensions
    {
        public static AccountDto GetAccountByType(this AuthenticationResponse @this, OAuthType type)
        {
            return System.Linq.Enumerable.FirstOrDefault(@this.accounts, a => a.oAuth.type == type);
        }
    }
}
