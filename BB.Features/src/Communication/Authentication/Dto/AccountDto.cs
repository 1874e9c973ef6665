/*
 * Groups an account's game, platform and OAuth data as three nested objects.
 */
namespace BB.Features.Communication.Authentication.Dto
{
    public class AccountDto
    {
        public GameDto game;
        public PlatformDto platform;
        public OAuthDto oAuth;
    }
}
