/*
 * Cooking flow manager contract. FlowInProgress reports state, LockAsync yields a disposable, and
 * WaitAsync is a separate awaitable call.
 */
using System;
using System.Threading.Tasks;

namespace BB.Features.Chef.Popup.Main.CookingFlow.Infrastructure
{
    internal interface IChefCookingFlowManager
    {
        bool FlowInProgress { get; }
        
        Task<IDisposable> LockAsync();
        Task WaitAsync();
    }
}
