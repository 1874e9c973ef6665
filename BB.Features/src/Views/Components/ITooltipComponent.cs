/*
 * Disposable tooltip with an IsActive flag that is shown directly or awaited cancellably, hidden
 * or toggled, and raises Shown and Hidden events.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Views.Components
{
    public interface ITooltipComponent : IDisposable
    {
        event Action Shown;
        event Action Hidden;

        bool IsActive { get; set; }

        void Show();

        Task ShowAsync(CancellationToken token);

        void Hide();

        void Toggle();
    }
}
