/*
 * Pairs an OAuth type with the LoginData describing where linking was started.
 */
namespace BB.Features.Communication.Authentication.Model
{
    public class LinkAccountData
    {
        public readonly OAuthType OuAuthType;
        public readonly LoginData LoginData;

        public LinkAccountData(OAuthType ouAuthType, LoginData loginData)
        {
            OuAuthType = ouAuthType;
            LoginData = loginData;
        }
    }
}
