/*
 * Disposable confirmation tooltip raising click-confirmed and button-hidden events, which also
 * collects synchronous predicates and asynchronous validators.
 */
using System;
using System.Threading.Tasks;

namespace BB.Features.Views.Components
{
    public interface IConfirmationTooltipComponent : IDisposable
    {
        event Action ClickConfirmed;
        event Action ButtonHidden;

        void AddPredicate(Func<bool> predicate);
        void AddValidator(Func<Task<bool>> validator);
    }
}
