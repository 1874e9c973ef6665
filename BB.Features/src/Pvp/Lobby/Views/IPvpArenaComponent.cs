/*
 * One arena in the lobby, exposing a click event, a paytable sub-component, a root node, data
 * binding, two tooltips and an async unlock. The component is disposable.
 */
using System;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Lobby.Views;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Lobby.Views
{
    internal interface IPvpArenaComponent : IDisposable
    {
        event Action ArenaButtonClicked;

        IPvpArenaPaytableComponent PaytableComponent { get; }

        AbstractNode RootNode { get; }

        void SetData(PvpArenaModel arena);

        /// <summary>
        /// Each tooltip toggle takes the count it shows: the progress still needed to unlock, or
        /// the points missing.
        /// </summary>
        void ToggleLockedArenaTooltip(int progressLeftToUnlock);

        void ToggleNotEnoughPointsTooltip(int missingPoints);

        /// <summary>
        /// Task is written fully qualified because this file does not import
        /// System.Threading.Tasks.
        /// </summary>
        System.Threading.Tasks.Task UnlockAsync();
    }
}
