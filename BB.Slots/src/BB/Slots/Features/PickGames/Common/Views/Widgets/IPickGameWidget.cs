/*
 * Contract for a disposable widget showing a typed value, set directly or updated through an
 * awaitable call.
 */
using System;
using System.Threading.Tasks;

namespace BB.Slots.Features.PickGames.Common.Views.Widgets
{
    internal interface IPickGameWidget<TValue> : IDisposable
    {
        void SetValue(TValue value);
        Task UpdateValueAsync(TValue value);
    }
}
