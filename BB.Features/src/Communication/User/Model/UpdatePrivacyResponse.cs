/*
 * Empty reply for a privacy update; it declares no fields.
 */
namespace BB.Features.Communication.User.Model
{
    public class UpdatePrivacyResponse
    {
    }
}
