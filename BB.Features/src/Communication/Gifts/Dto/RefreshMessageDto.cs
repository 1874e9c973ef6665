/*
 * Refresh notice text, with regular and boosted hours strings.
 */
namespace BB.Features.Communication.Gifts.Dto
{
	public class RefreshMessageDto
	{
		public string text;
		public string regularHours;
		public string boostedHours;
	}
}
