/*
 * Shows or hides a restricted-status marker on a friend template.
 */
namespace BB.Features.GiftCenter.Views
{
	public interface IRestrictedFriendTemplateComponent
	{
		void ShowRestrictedStatus();

		void HideRestrictedStatus();
	}
}
