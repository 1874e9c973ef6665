/*
 * Holds a single expires_in integer for token information.
 */
namespace Facebook.Common.DTO
{
    public class TokenInfoDto
    {
        public int expires_in;
    }
}
