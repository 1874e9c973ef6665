/*
 * Arena paytable with winner and loser reward components, data binding from a paytable model and
 * an async update animation. The component is disposable.
 */
using System;
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Views.Components;

namespace BB.Features.Pvp.Lobby.Views
{
    internal interface IPvpArenaPaytableComponent : IDisposable
    {
        IRewardsComponent WinnerRewardsComponent { get; }

        IRewardsComponent LooserRewardsComponent { get; }

        void SetData(PvpArenaPaytableModel arenaPaytable);

        /// <summary>
        /// Task is fully qualified because System.Threading.Tasks is not imported here.
        /// </summary>
        System.Threading.Tasks.Task AnimateUpdateAsync();
    }
}
