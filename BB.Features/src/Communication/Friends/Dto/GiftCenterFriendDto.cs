using BB.Features.User.Avatar.Dtos;
using BB.Features.SocialNetwork.Friends.Communication.Models;

namespace BB.Features.Communication.Friends.Dto
{
	/// <summary>
	/// One friend row in the gift center with its gifting state.
	/// </summary>
	public class GiftCenterFriendDto
	{
		public GiftCenterProfileDto friend;
		/// <summary>
		/// Sender friend or was it a friend selected.
		/// </summary>
		public bool giftSender;
		/// <summary>
		/// 0 means User can select this friend for gifting
		/// 1 means this friend has already existing gifts that cannot be cancelled
		/// 2 means User has pending request to gift this friend
		/// </summary>
		public int giftingState;
	}
}
