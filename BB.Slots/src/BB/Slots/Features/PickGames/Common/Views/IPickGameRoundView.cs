/*
 * Contract for one round of a pick game. It is disposable, sends events, and exposes its model,
 * container node, button views, node and widget providers and a button bundle. The awaitable steps
 * ShowIntroAsync, StartPlayingAsync and ShowOutroAsync drive the round. SetStateAsync and
 * UpdateWidgetsAsync apply a game state model.
 */
using System;
using System.Threading.Tasks;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using BB.Slots.Features.PickGames.Common.Utils;
using BB.Slots.Features.PickGames.Common.Views.Widgets;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.Common.Views
{
    internal interface IPickGameRoundView : IEventSender, IDisposable
    {
        PickGameRoundModel Model { get; }
        ControlNode Container { get; }
        IPickButtonView[] Buttons { get; }
        IPickGameNodesProvider NodesProvider { get; }
        IPickGameWidgetsProvider WidgetsProvider { get; }
        PickGameRoundButtonsBundle ButtonsBundle { get; }

        /// <summary>
        /// Returns an IPickGameRoundView, so binding a model can be chained with the next call.
        /// </summary>
        IPickGameRoundView WithModel(PickGameRoundModel model);
        Task ShowIntroAsync();
        Task StartPlayingAsync();
        Task ShowOutroAsync(bool canShare);
        Task SetStateAsync(GameStateModel state);
        Task UpdateWidgetsAsync(GameStateModel state);
        Task SendSpecificDualEventAsync(string eventName);
    }
}
