/*
 * Wraps a single login token string.
 */
namespace BB.Features.Communication.Authentication.Model
{
    public class LoginTokenDto
    {
        public string loginToken;
    }
}
