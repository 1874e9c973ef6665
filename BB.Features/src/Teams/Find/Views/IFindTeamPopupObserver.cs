using BB.Features.Teams.Common.Models;

namespace BB.Features.Teams.Find.Views
{
	/// <summary>
	/// Callback target through which find-team list items report team button clicks and load-more
	/// clicks.
	/// </summary>
	internal interface IFindTeamPopupObserver
	{
		void OnTeamButtonClicked(IFindTeamTemplate template, TeamActionType actionType, TeamInfoModel infoModel);
		void OnLoadMoreClicked();
	}
}
