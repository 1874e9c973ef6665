/*
 * Empty request type that carries only what AuthenticatedRequestBase defines, including the sid
 * field.
 */
using BB.Features.Communication.Common.Model;

namespace BB.Features.Stars.Communication.Dto
{
    public class FirstTimeUserExperienceImpressionRequest : AuthenticatedRequestBase
    {
    }
}
