/*
 * Contract for reacting to a bingo error code and exception, with the room name passed for popups.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Bingo.City.ErrorHandler
{
    public interface IBingoErrorHandler
    {
        Task HandleAsync(int errorCode, Exception ex, string roomName, IViewContext viewContext, CancellationToken token);
    }
}
