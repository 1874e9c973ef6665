/*
 * Logo page: reports category clicks by id and picked logos by string; it takes a data model and a
 * category to show.
 */
using BB.Assets;
using BB.Features.Teams.TeamManagement.Models;
using System;

namespace BB.Features.Teams.TeamManagement.Views
{
    internal interface ITeamManagementLogoPageView : IContentView
    {
        event Action<int> OnCategoryClicked;
        event Action<string> OnLogoSelected;

        void SetDataModel(SelectTeamLogoDataModel dataModel);
        void SetupCategory(int categoryId);
    }
}
