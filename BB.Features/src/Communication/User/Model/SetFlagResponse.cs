/*
 * Empty reply to a set-flag request; it declares no fields.
 */
namespace BB.Features.Communication.User.Model
{
    public class SetFlagResponse
    {
    }
}
