using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Views.Generic;

namespace BB.Features.ErrorHandling
{
    public static class ShowErrorPopupCommandExtensions
    {
        /// <summary>
        /// The form that names the popup's configuration action (BB.Bingo's women soccer side widget).
        /// </summary>
        public static Task ExecuteAsync(this IShowErrorPopupCommand command, int errorCode, IViewContext viewContext,
            CancellationToken cancellationToken, Action<IErrorPopup> action)
        {
            return command.ExecuteAsync(errorCode, viewContext, cancellationToken, configurePopup: action);
        }
    }
}
