/*
 * Shows a popup for a failed remote resource download. ShowErrorPopupAsync schedules the work on
 * the thread environment's task scheduler and unwraps the nested task, so the returned task
 * completes when the popup task does. A low disk space exception gets its own popup, shown with
 * the DefaultNoTapOutside behavior. Any other exception falls back to the generic error popup for
 * code 15001.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.ErrorHandling;
using BB.Features.Views.Generic;
using BB.UI.ShowingBehavior;
using Core.Threading;
using RemoteResources;
using IThreadEnvironment = Core.Threading.IThreadEnvironment;
// ReSharper disable ConvertToLocalFunction


namespace BB.Features.Resources.Remote
{
    internal sealed class RemoteResourceDownloadErrorHandler : IRemoteResourceDownloadErrorHandler
    {
        private readonly IShowPopupCommand              _showPopupCommand;
        private readonly IShowErrorPopupCommand         _showErrorPopupCommand;
        private readonly IThreadEnvironment             _threadEnvironment;


        public RemoteResourceDownloadErrorHandler(
            IShowPopupCommand           showPopupCommand,
            IShowErrorPopupCommand      showErrorPopupCommand,
            IThreadEnvironment          threadEnvironment)
        {
            _showPopupCommand           = showPopupCommand;
            _showErrorPopupCommand      = showErrorPopupCommand;
            _threadEnvironment          = threadEnvironment;
        }


        public Task ShowErrorPopupAsync(Exception exception, IViewContext viewContext, CancellationToken cancellationToken)
        {
            // Without Unwrap the caller would get a Task<Task> that completes once the popup task
            // is started rather than when it finishes; passing the token also means a token
            // cancelled before the work starts yields a cancelled task and no popup.
            return Task.Factory.StartNew(() => ShowErrorPopupInternalAsync(exception, viewContext, cancellationToken), cancellationToken, TaskCreationOptions.None, _threadEnvironment.TaskScheduler).Unwrap();
        }


        private Task ShowErrorPopupInternalAsync(Exception exception, IViewContext viewContext, CancellationToken cancellationToken)
        {
            // Only the exception's type matters here; the exception itself is not passed on to
            // either popup.
            if (exception is RemoteResourceLowDiskSpaceException) {
                return ShowLowSpaceErrorPopupAsync(viewContext, cancellationToken);
            }

            return ShowResourceDownloadErrorPopupAsync(viewContext, cancellationToken);
        }

        private Task ShowLowSpaceErrorPopupAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {
            return _showPopupCommand.CreateAndShowPopupAsync<ILowSpaceErrorPopup, ErrorPopupResult>(
                viewContext,
                cancellationToken,
                null,
                ShowingBehaviors.DefaultNoTapOutside,
                null);
        }

        private Task ShowResourceDownloadErrorPopupAsync(IViewContext viewContext, CancellationToken cancellationToken)
        {
            return _showErrorPopupCommand.ExecuteAsync(15001, viewContext, cancellationToken);
        }
    }

}
