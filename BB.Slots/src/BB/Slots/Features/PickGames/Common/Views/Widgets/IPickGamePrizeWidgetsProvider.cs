/*
 * Extends the widget provider contract with a list of integer prize widgets and disposal.
 */
using System;
using System.Collections.Generic;

namespace BB.Slots.Features.PickGames.Common.Views.Widgets
{
    internal interface IPickGamePrizeWidgetsProvider : IPickGameWidgetsProvider, IDisposable
    {
        List<IPickGameWidget<int>> GetPrizeWidgets();
    }
}
