/*
 * Shows an error popup for a code in a view context. The message and a callback that receives the
 * IErrorPopup are optional.
 */
namespace BB.Features.ErrorHandling
{
    using System.Threading;
    using BB.Controllers;
    using BB.Features.Views.Generic;
    using System;
    using System.Threading.Tasks;

    public interface IShowErrorPopupCommand
    {
        Task ExecuteAsync(int errorCode, IViewContext viewContext, CancellationToken cancellationToken, string message = "", Action<IErrorPopup> configurePopup = null);
    }
}
