/*
 * Asynchronously builds the progress pass popup view from an expiration time, a ProgressPass
 * model, an auto-open flag, a view context and a cancellation token, and returns it wrapped in an
 * operation result. Unlike in ICreateProgressPassControllerCommand, the expiration time here is
 * not nullable, so a caller holding a null value must resolve it first.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Shared.Components.ProgressPassComponent.Application.Views;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using Core;

namespace BB.Features.Shared.Components.ProgressPassComponent.Application.Factories
{
    internal interface IProgressPassPopupViewFactory
    {
        Task<IOperationResult<IProgressPassPopupView>> CreateProgressPassPopupViewAsync(
            DateTime expirationTime,
            ProgressPass progressPass,
            bool isAutoOpen,
            IViewContext viewContext,
            CancellationToken token);
    }
}
