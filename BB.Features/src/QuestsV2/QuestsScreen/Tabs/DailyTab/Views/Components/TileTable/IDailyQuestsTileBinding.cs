/*
 * A disposable data-view binding that can also build a tile presenter from a quest tile asset
 * model.
 */
using System;
using BB.Features.QuestsV2.QuestsScreen.Models;
using Monosyne.MVC;

namespace BB.Features.QuestsV2.QuestsScreen.Tabs.DailyTab.Views.Components.TileTable
{
    internal interface IDailyQuestsTileBinding : IDataViewBinding, IDisposable
    {
        IDailyQuestTilePresenter CreateTile(QuestTileAssetModel assetModel);
    }
}
