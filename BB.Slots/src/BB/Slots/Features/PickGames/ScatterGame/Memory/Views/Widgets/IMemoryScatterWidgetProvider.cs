/*
 * Contract supplying the memory game's prize widget, which shows a PickRewardModel rather than an
 * integer.
 */
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Views.Widgets;

namespace BB.Slots.Features.PickGames.ScatterGame.Memory.Views.Widgets
{
    internal interface IMemoryScatterWidgetProvider
    {
        IPickGameWidget<PickRewardModel> GetPrizeWidget();
    }
}
