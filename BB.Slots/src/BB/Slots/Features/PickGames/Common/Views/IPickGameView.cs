/*
 * Contract for a whole pick game screen that holds its round views and shared node and widget
 * providers. It raises CollectButtonClicked carrying a PickGameEndResult and takes its model
 * through chainable WithModel. It offers awaitable begin, per-round and end steps; the end step
 * takes a flag for whether sharing is offered.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Slots.Common.Views;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.Common.Views
{
    internal interface IPickGameView : ISlotCityView, IContentView, IEventSender
    {
        event Action<PickGameEndResult> CollectButtonClicked;

        PickGameModel Model { get; }
        IPickGameRoundView[] Rounds { get; }
        IPickGameNodesProvider NodesProvider { get; }
        IPickGameWidgetsProvider WidgetsProvider { get; }

        IPickGameView WithModel(PickGameModel model);

        Task ShowBeginAsync();
        Task ShowRoundAsync(int index);
        Task ShowEndAsync(bool canShare);
    }
}
