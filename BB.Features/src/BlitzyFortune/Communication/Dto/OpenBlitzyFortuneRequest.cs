/*
 * Request for opening the feature; it adds nothing to the authenticated request base.
 */
namespace BB.Features.BlitzyFortune.Communication.Dto
{
	internal class OpenBlitzyFortuneRequest : Features.Communication.Common.Model.AuthenticatedRequest
	{
	}
}
