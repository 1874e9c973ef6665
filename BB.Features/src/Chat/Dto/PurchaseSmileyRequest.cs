/*
 * Authenticated request to buy the smiley named by smilies_id.
 */
using BB.Features.Communication.Common.Model;
using JetBrains.Annotations;

namespace BB.Features.Chat.Dto
{
	public class PurchaseSmileyRequest : AuthenticatedRequestBase
	{
		public string smilies_id;
	}
}
