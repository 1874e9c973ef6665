using System.Linq;
using BB.Features.Communication.Converters;
using BB.Features.User.Avatar.Dtos;
using Newtonsoft.Json;

namespace BB.Features.Communication.Friends.Dto
{
	/// <summary>
	/// One friend entry as returned by the friend RPCs.
	/// </summary>
	public class UsersDto
	{
		public string userId;

		public string facebookUserId;

		public string userName;

		public string userLastName;

		// Grid link of country.
		public string flag;

		// Avatar image
		public UserAvatarDto avatar;
		/// <summary>
		/// The converter accepts non-integer JSON for the frame id.
		/// </summary>
		[JsonConverter(typeof(AnyToIntConverter))]
		public int avatarFrameId;
		
		public int levelNum;
		public OnlineDto online;
		public JoinableDto joinable;
		public int lastActivity;
		
		/// <summary>
		/// “Never” = 0,“Public” = 1,“Private” = 2
		/// </summary>
		public int inventoryPrivacy;
		
		/// <summary>
		/// The converter accepts non-boolean JSON for this flag.
		/// </summary>
		[JsonConverter(typeof(JankyBoolConverter))]
		public bool isGiftSender;
		
		/// <summary>
		/// 0 - can gift friend 1 - gift ineligible 2 - gift blocked
		/// </summary>
		public int? giftingState; // only available from v18
		
		//
		//	This field is available for all except getFriends method.
		//	If true, it means friend was excluded from gifting rule.
		//
		public bool excluded;
	}
}
