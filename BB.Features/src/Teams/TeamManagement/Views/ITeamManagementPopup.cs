/*
 * Multi-page team management popup. It raises next, previous, page-button, create and save events,
 * exposes the current and next page containers and the page buttons, and turns pages through
 * NextPageAsync and PreviousPageAsync. Setup receives whether the team is new and its cost.
 */
using BB.Assets;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.TeamManagement.Components;
using BB.Features.Teams.TeamManagement.Models;
using Monosyne.Scene.V3;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.Teams.TeamManagement.Views
{
    internal interface ITeamManagementPopup : IContentViewWithResult<TeamNavigationModel>
    {
        event Action OnNextPageClicked;
        event Action OnPreviousPageClicked;
        event Action<TeamManagementPage> OnPageButtonClicked;
        event Action OnCreateTeamButtonClicked;
        event Action OnSaveTeamButtonClicked;

        ContainerNode CurrentPage { get; }
        ContainerNode NextPage { get; }

        IReadOnlyList<ICreateTeamPageButtonComponent> PagesButtons { get; }

        Task NextPageAsync();
        Task PreviousPageAsync();
        void Setup(bool isNewTeam, TeamCostModel cost);

        void HideBackButton();
        void ShowBackButton();
        void ShowNextButton();
        void DisableNextButton();
        void ShowSubmitButton();
        void DisableCreateButton();

        /// <summary>
        /// Both blockers return IDisposable handles that the caller keeps and disposes.
        /// </summary>
        IDisposable BlockNavigationButtons();
        IDisposable BlockEnterKey();
    }
}
