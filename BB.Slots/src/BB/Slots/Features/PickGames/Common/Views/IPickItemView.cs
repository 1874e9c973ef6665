/*
 * Contract for a disposable pick item view built on a container node and a PickItemModel. It
 * mirrors the pick button's enable, disable, static, pick and dim calls and can send a named item
 * event.
 */
using System;
using System.Threading.Tasks;
using BB.Slots.Common.Controllers;
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Slots.Features.PickGames.Common.Models;
using Monosyne.Scene.V3;

namespace BB.Slots.Features.PickGames.Common.Views
{
    internal interface IPickItemView : IDisposable
    {
        PickItemModel Model { get; }
        ContainerNode Node { get; }

        IPickItemView WithModel(PickItemModel model);

        Task SendItemEventAsync(string eventName);

        void Enable();
        void Disable(bool unsubscribeOnly);
        void Static();

        Task PickAsync();
        Task DimAsync();
    }
}
