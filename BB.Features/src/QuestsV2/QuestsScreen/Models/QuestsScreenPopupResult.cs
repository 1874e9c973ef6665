/*
 * Result of closing the quests popup, built only through the two factories: a non-null
 * GameLinkAction means a link was requested, and null means the user closed it.
 */
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.QuestsV2.QuestsScreen.Models
{
	internal class QuestsScreenPopupResult
	{
		public readonly GameLinkAction GameLinkAction;

		private QuestsScreenPopupResult(GameLinkAction gameLinkAction = null)
		{
			GameLinkAction = gameLinkAction;
		}

		public static QuestsScreenPopupResult OpenLinkRequested(GameLinkAction gameLinkAction)
		{
			return new QuestsScreenPopupResult(gameLinkAction);
		}

		public static QuestsScreenPopupResult ClosedByUser()
		{
			return new QuestsScreenPopupResult();
		}
	}
}
