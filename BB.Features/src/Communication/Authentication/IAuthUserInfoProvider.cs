/*
 * Supplies the authenticated user's info and keeps first and last names as settable strings.
 * CredentialsType lists the credential kinds, with Unknown as 0.
 */
using BB.Features.Communication.Authentication.Model;

namespace BB.Features.Communication.Authentication
{
    public interface IAuthUserInfoProvider
    {
        AuthUserInfoData GetUserInfo();
    }

    public interface IAuthUserInfoStorage
    {
        string FirstName { get; set; }
        string LastName { get; set; }
    }

    public enum CredentialsType
    {
        Unknown,
        Email,
        Phone
    }
}
