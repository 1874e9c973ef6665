/*
 * Disposable presenter with a cancellable asynchronous initialization, an IsInitialized flag
 * callers can check, and a placeholder container node.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreGameRack.SpecialEventsWidgetWrapper
{
    internal interface IPreGameRackEventWidgetWrapPresenter : IDisposable
    {
        bool IsInitialized { get; }

        ContainerNode Placeholder { get; }

        Task InitializeAsync(CancellationToken token);
    }
}
