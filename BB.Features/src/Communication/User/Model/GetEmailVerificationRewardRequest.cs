/*
 * Authenticated request with no extra fields, asking for the email verification reward.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Communication.User.Model
{
    public class GetEmailVerificationRewardRequest : AuthenticatedRequestBase
    {
    }
}
