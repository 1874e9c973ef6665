/*
 * Contract for per-round pick game widgets once a model is bound through chainable WithModel. It
 * provides integer widgets for picks left and total win, and a win meter widget typed by
 * WinIndicatorData.
 */
using System;
using BB.Slots.Common.Flow.Modules.Common.Data;
using BB.Slots.Features.PickGames.Common.Models;

namespace BB.Slots.Features.PickGames.Common.Views.Widgets
{
    internal interface IPickGameWidgetsProvider : IDisposable
    {
        IPickGameWidgetsProvider WithModel(PickGameModel model);

        IPickGameWidget<int> GetPicksLeftWidget(int roundIndex);
        IPickGameWidget<int> GetTotalWinWidget(int roundIndex);
        IPickGameWidget<WinIndicatorData> GetWinMeterWidget(int roundIndex);
    }
}
