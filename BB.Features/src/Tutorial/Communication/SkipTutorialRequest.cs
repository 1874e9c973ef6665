/*
 * Request for skipping the tutorial, with no fields beyond the authenticated base request.
 */
namespace BB.Features.Tutorial.Communication
{
    using BB.Features.Communication.Common.Model;

    internal class SkipTutorialRequest : AuthenticatedRequestBase
    {
    }
}
