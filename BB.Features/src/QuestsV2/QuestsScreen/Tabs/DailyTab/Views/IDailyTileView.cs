/*
 * Daily tile view with a click event, a settable view id, progress set from a tile view model, and
 * style setup from title, target and reward content views.
 */
using System;
using BB.Assets;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable;
using ContentSystem.Scenes;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views
{
    internal interface IDailyTileView : IContentView, IDisposableOwner
    {
        event Action Clicked;

        string ViewId { get; set; }

        void SetupProgress(DailyQuestTileViewModel viewModel);

        void SetupStyleUi(IContentView titleView, IContentView targetView, IContentView rewardView);
    }
}
