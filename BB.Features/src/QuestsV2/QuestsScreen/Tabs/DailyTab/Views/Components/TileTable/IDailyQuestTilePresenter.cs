/*
 * A disposable, scrollable data view over one daily quest tile's view model, identified by its
 * ViewId string.
 */
using System;
using BB.UI.ModelView;
using Monosyne.MVC;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable
{
    internal interface IDailyQuestTilePresenter : IDataView<DailyQuestTileViewModel>, IScrollItem, IDisposable
    {
        string ViewId { get; }
    }
}
