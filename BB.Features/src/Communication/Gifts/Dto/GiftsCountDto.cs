/*
 * Internal gift count together with the time it was last updated.
 */
namespace BB.Features.Communication.Gifts.Dto
{
	class GiftsCountDto
	{
		public int count;
		public long updatedAt;
	}
}
