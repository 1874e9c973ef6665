/*
 * A disposable behavior with an Add step and an async Animate step.
 */
using System;
using System.Threading.Tasks;

namespace BB.UI.ShowingBehavior
{
    public interface IBuiltBehavior : IDisposable
    {
        void Add();
        Task AnimateAsync();
    }
}
