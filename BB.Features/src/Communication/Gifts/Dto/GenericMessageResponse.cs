/*
 * Response type with no fields, used by message calls that expect nothing back.
 */
namespace BB.Features.Communication.Gifts.Dto
{
	public class GenericMessageResponse
	{
	}
}
