/*
 * Authenticated request for the gift center, carrying only its inherited fields.
 */
namespace BB.Features.Communication.Gifts.Dto
{
	public class GiftCenterRequest : Common.Model.AuthenticatedRequestBase
	{
		public GiftCenterRequest()
		{
		}
	}
}
