using System;
using BB.Features.Infra;
using BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components
{
    /// <summary>
    /// Table of the daily quest tiles; disposing it empties its placeholder.
    /// </summary>
    internal interface IDailyQuestsTableComponent : ITableComponent<DailyQuestTilesTableModel>, IDisposable
    {
    }
}
