/*
 * Find-team popup that resolves to a TeamNavigationModel and can be cancelled. It holds the search
 * text and team data, and raises load-more, go, clear and per-team button events. Callers switch
 * it between its results, empty, no-teams and validation states, and control its scrolling.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.Find.Models;
using BB.Features.Views.Components;
using Monosyne.MVC;
using System;
using System.Threading.Tasks;

namespace BB.Features.Teams.Find.Views
{
	internal interface IFindTeamPopup : IContentViewWithResult<TeamNavigationModel>, ICancallable
	{
		event Action LoadMoreClicked;
		event Action GoClicked;
		event Action TextCleared;
		event Action<IFindTeamTemplate, TeamActionType, TeamInfoModel> TeamButtonClicked;

		FindTeamDataModel TeamDataModel { get; set; }
		string SearchText { get; set; }
		/// <summary>
		/// Read-only, so the popup itself decides how short a search may be.
		/// </summary>
		int SearchMinLength { get; }

		void ShowNoResult();
		void ShowNoTeams();
		void ShowTeams();
		void ShowValidationMessage();
		void HideValidationMessage();
		void ResetContentOffset();
		Task ScrollToAsync(IScrollableListComponentElement template, System.Threading.CancellationToken token);
		/// <summary>
		/// Returns an IDisposable handle that the caller owns and must dispose.
		/// </summary>
		IDisposable DisableScroll();
	}
}
