/*
 * Declares the extended last round results popup, which resolves with Unit. It has write-only
 * title, postcard path and issue-message visibility, and a level progress view that can be read
 * and replaced. It also takes the table's data model and an XP increase animation action.
 */
using BB.Assets;
using BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Common;
using BB.Features.RoundResults.View.Components;
using Monosyne;
using Monosyne.Actions;

namespace BB.Features.CityDisconnect.Popups.LastRoundResultsExtended.Views
{
    internal interface ILastRoundResultsExtendedPopup : IContentViewWithResult<Unit>
    {
        string Title { set; }
        string PostcardAssetPath { set; }
        bool IsIssueMessageVisible { set; }
        ILevelProgressRoundResultViewComponent LevelsProgressView { get; set; }

        void SetDataModel(RoundResultsExtendedDataModel model);
        void SetXpIncreaseAnimation(AbstractAction animation);
    }
}
