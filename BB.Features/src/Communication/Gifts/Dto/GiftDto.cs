/*
 * Daily gift state for one reward type. AmountPerGift is left out of JSON, so it keeps its default
 * unless set in code.
 */
using Newtonsoft.Json;

namespace BB.Features.Communication.Gifts.Dto
{
	public class GiftDto
	{
		public string firstSender;
		public int unclaimed;
		public string message;
		public long unlockTime;
		public long baseUnlockTime;
		public string[] senders;
		[JsonIgnore]
		public int AmountPerGift;
	}
}
