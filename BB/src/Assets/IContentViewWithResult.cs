using System;
using BB.Controllers;
using Core;

namespace BB.Assets
{
    /// <summary>
    /// A view shown until it closes with a result; the view context calls Showing, Showed, Hiding
    /// and Hid around the show and waits for Closing.
    /// </summary>
    public interface IContentViewWithResult<T> : IContentView, ICancallable
    {
        event Action<OperationResult<T>> Closing;

        void Showing();

        void Showed();

        void Hiding();

        void Hid();

        void DoClose(T result);
    }
}
