/*
 * Creates controllers through the injected factory and sets up each builder with an optional view
 * context, canvas and prepare action. Depending on the call, it returns the controller, attaches
 * it to a parent, or attaches it, awaits its result and detaches it. Every creation path runs
 * through CreateControllerBuilder, which calls a factory lambda and then SetupControllerBuilder.
 * Sync forms call Build and async forms call BuildAsync. The result-awaiting path holds a
 * view-context lock and an overlay while building. It turns cancellation by the caller's token or
 * the parent's stop token into an empty OperationResult instead of an exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using Core;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Commands
{
    public class CreateControllerCommand : ICreateControllerCommand
    {
        private readonly IControllerFactory _controllerFactory;
        /// <summary>
        /// Only the private async create-and-add path uses this, to show an overlay while the
        /// controller is built.
        /// </summary>
        private readonly IOverlayFactory _overlayFactory;

        public CreateControllerCommand(IControllerFactory controllerFactory, IOverlayFactory overlayFactory)
        {
            this._controllerFactory = controllerFactory;
            this._overlayFactory = overlayFactory;
        }

        public TController CreateAndAddController<TController>(ControllerBase thisController, Action<TController> prepareAction = null, IViewContext viewContext = null, ContainerNode canvas = null, IContainer container = null) where TController : ControllerBase
        {
            // A null viewContext falls back to the parent's, so the child shares its parent's
            // context. The lambda defers the factory call until CreateControllerBuilder runs, and
            // container is passed to the factory as given, even when null.
            IControllerBuilder<TController> builder = this.CreateControllerBuilder<TController>(factory => factory.CreateEx<TController>(container), prepareAction: prepareAction, viewContext: viewContext ?? thisController.ViewContext, canvas: canvas);
            // The child is built and attached, but nothing here calls Start. Only the
            // result-awaiting forms start a child, and only when the parent is Starting.
            return CreateControllerCommand.AddController<TController>(thisController, builder);
        }

        /// <summary>
        /// Unlike the add forms, a null viewContext stays null, so the builder gets no WithContext
        /// call. The controller is not attached to any parent.
        /// </summary>
        public TController CreateController<TController>(Action<TController> prepareAction = null, IViewContext viewContext = null, ContainerNode canvas = null, IContainer container = null) where TController : ControllerBase => this.CreateControllerBuilder<TController>(factory => factory.CreateEx<TController>(container), prepareAction: prepareAction, viewContext: viewContext, canvas: canvas).Build();

        public TController CreateController<TController, TParameters>(
            TParameters parameters,
            Action<TController> prepareAction = null,
            IViewContext viewContext = null,
            ContainerNode canvas = null,
            IContainer container = null)
            where TController : ControllerBase => this.CreateControllerBuilder<TController>(factory => factory.CreateEx<TController, TParameters>(parameters, container), prepareAction: prepareAction, viewContext: viewContext, canvas: canvas).Build();

        public TController CreateAndAddController<TController, TParameters>(
            ControllerBase thisController,
            TParameters parameters,
            Action<TController> prepareAction = null,
            IViewContext viewContext = null,
            ContainerNode canvas = null,
            IContainer container = null)
            where TController : ControllerBase
        {
            // parameters is captured by the lambda and reaches the factory only when the builder
            // is created.
            IControllerBuilder<TController> builder = this.CreateControllerBuilder<TController>(factory => factory.CreateEx<TController, TParameters>(parameters, container), prepareAction: prepareAction, viewContext: viewContext ?? thisController.ViewContext, canvas: canvas);
            return CreateControllerCommand.AddController<TController>(thisController, builder);
        }

        public TController CreateAndAddControllerByKey<TController, TParameters>(
            ControllerBase thisController,
            TParameters parameters,
            object serviceKey,
            Action<TController> prepareAction = null,
            IViewContext viewContext = null,
            ContainerNode canvas = null,
            IContainer container = null)
            where TController : ControllerBase
        {
            // The keyed form passes serviceKey with parameters to CreateExByTypeKeyed; context
            // fallback and attaching work as in the other add forms.
            IControllerBuilder<TController> builder = this.CreateControllerBuilder<TController>(factory => factory.CreateExByTypeKeyed<TController, TParameters>(parameters, serviceKey, container), prepareAction: prepareAction, viewContext: viewContext ?? thisController.ViewContext, canvas: canvas);
            return CreateControllerCommand.AddController<TController>(thisController, builder);
        }

        /// <summary>
        /// viewContext is forwarded as given; the private overload replaces null with the parent's
        /// context.
        /// </summary>
        public Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TResult>(
          ControllerBase thisController,
          Action<TController> prepareAction = null,
          Action addAction = null,
          IViewContext viewContext = null,
          ContainerNode canvas = null,
          IContainer container = null,
          CancellationToken cancellationToken = default,
          OverlaySettings overlaySettings = null)
          where TController : ControllerWithResultBase<TResult> => this.CreateAndAddControllerAsync<TController, TResult>(thisController, cc => cc.CreateEx<TController>(container), prepareAction, addAction, viewContext, canvas, cancellationToken, overlaySettings);

        public Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TParameters, TResult>(
          ControllerBase thisController,
          TParameters parameters,
          Action<TController> prepareAction = null,
          Action addAction = null,
          IViewContext viewContext = null,
          ContainerNode canvas = null,
          IContainer container = null,
          CancellationToken cancellationToken = default,
          OverlaySettings overlaySettings = null)
          where TController : ControllerWithResultBase<TResult> => this.CreateAndAddControllerAsync<TController, TResult>(thisController, factory => factory.CreateEx<TController, TParameters>(parameters, container), prepareAction, addAction, viewContext, canvas, cancellationToken, overlaySettings);

        /// <summary>
        /// Works on a controller that is already built. It attaches the controller, starts it if
        /// the parent is Starting, awaits its Result and always detaches it, but never disposes it.
        /// The token is not observed during the await. It only decides, after a failure, whether
        /// the failure is swallowed.
        /// </summary>
        public async Task<OperationResult<TResult>> AddAndRemoveControllerAsync<TResult>(ControllerBase thisController, ControllerWithResultBase<TResult> controller, CancellationToken cancellationToken)
        {
            // Result is read once so the catch block can check IsCanceled on the same task that
            // was awaited.
            Task<TResult> resultTask = controller.Result;
            // When the token is already cancelled, the controller is never attached, and an empty
            // result is returned.
            if (cancellationToken.IsCancellationRequested)
                return new OperationResult<TResult>();
            try
            {
                thisController.AddController(controller);
                // In any other parent state the child is not started here.
                if (thisController.State == ControllerState.Starting)
                    controller.Start();
                return new OperationResult<TResult>(await resultTask);
            }
            catch (Exception ex)
            {
                // Example: if the result task is cancelled, the await throws and IsCanceled is
                // true, so the error is swallowed and an empty result follows. If the task faults
                // while the token is not cancelled, the exception is rethrown after the finally
                // block has detached the controller.
                if (!cancellationToken.IsCancellationRequested && !resultTask.IsCanceled)
                    throw;
            }
            finally
            {
                // This runs on success, on rethrow and on swallow, so the child never stays
                // attached after this method returns.
                thisController.RemoveController(controller);
            }
            // Reached only when an exception was swallowed above.
            return new OperationResult<TResult>();
        }

        /// <summary>
        /// The controller is built but not attached. It is returned inside an OperationResult, or
        /// an empty result comes back if the token is cancelled.
        /// </summary>
        public Task<OperationResult<TController>> CreateControllerAsync<TController>(Action<TController> prepareAction = null, IViewContext viewContext = null, ContainerNode canvas = null, IContainer container = null, CancellationToken cancellationToken = default) where TController : ControllerBase => this.CreateControllerAsync<TController>(factory => factory.CreateEx<TController>(container), prepareAction, viewContext, canvas, cancellationToken);

        public Task<OperationResult<TController>> CreateControllerAsync<TController, TParameters>(
          TParameters parameters,
          Action<TController> prepareAction = null,
          IViewContext viewContext = null,
          ContainerNode canvas = null,
          IContainer container = null,
          CancellationToken cancellationToken = default)
          where TController : ControllerBase => this.CreateControllerAsync<TController>(factory => factory.CreateEx<TController, TParameters>(parameters, container), prepareAction, viewContext, canvas, cancellationToken);

        /// <summary>
        /// This is the shared path for the result-awaiting forms. It builds under a view-context
        /// lock with an overlay, releases both, then attaches the controller, awaits its result and
        /// disposes it through ShowControllerAsync.
        /// </summary>
        private async Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TResult>(
          ControllerBase thisController,
          Func<IControllerFactory, IControllerBuilder<TController>> createBuilderAction,
          Action<TController> prepareAction = null,
          Action addAction = null,
          IViewContext viewContext = null,
          ContainerNode canvas = null,
          CancellationToken cancellationToken = default,
          OverlaySettings overlaySettings = null)
          where TController : ControllerWithResultBase<TResult>
        {
            try
            {
                TController controller;
                // Linking the parent's StopToken with the caller's token lets either one end the
                // flow. The source is disposed before ShowControllerAsync runs, so showing is not
                // cut short by these tokens.
                using (CancellationTokenSource cancellation = CancellationTokenSource.CreateLinkedTokenSource(thisController.StopToken, cancellationToken))
                {
                    CancellationToken token = cancellation.Token;
                    // When either token is already cancelled, an empty result is returned before
                    // the lock is requested.
                    if (token.IsCancellationRequested)
                        return new OperationResult<TResult>();
                    IViewContext controllerViewContext = viewContext ?? thisController.ViewContext;
                    // Waiting for the lock can be cancelled. The resulting
                    // OperationCanceledException reaches the outer catch and becomes an empty
                    // result. ConfigureAwait(true) resumes on the captured context. The lock
                    // covers only the build and is released before the controller is shown.
                    using (IViewContext lockedViewContext = await controllerViewContext.LockAsync(token).ConfigureAwait(true))
                    {
                        // Cancellation may arrive while waiting for the lock, so the token is
                        // checked again before any work.
                        if (token.IsCancellationRequested)
                            return new OperationResult<TResult>();
                        // With no settings given, the spinner-with-fade overlay is used.
                        overlaySettings = overlaySettings ?? OverlaySettings.SpinnerWithFadeOverlay;
                        // The overlay handle is disposed as soon as the build finishes or fails,
                        // before the lock is released.
                        using (_overlayFactory.Show(lockedViewContext, overlaySettings))
                        {
                            try
                            {
                                controller = await this.BuildControllerAsync<TController, TResult>(createBuilderAction, prepareAction, controllerViewContext, canvas).ConfigureAwait(true);
                            }
                            catch (Exception ex)
                            {
                                // Build failures are swallowed only when the flow was cancelled.
                                // Otherwise they propagate past the overlay and lock disposals.
                                if (!token.IsCancellationRequested)
                                    throw;
                                else
                                    return new OperationResult<TResult>();
                            }
                        }
                        // A controller built after cancellation is disposed right away and never
                        // attached.
                        if (token.IsCancellationRequested)
                        {
                            controller.Dispose();
                            return new OperationResult<TResult>();
                        }
                    }
                }
                // Showing starts only after the lock and the linked source are released.
                return await CreateControllerCommand.ShowControllerAsync<TController, TResult>(thisController, addAction, controller).ConfigureAwait(true);
            }
            catch (OperationCanceledException ex)
            {
                // This also catches cancellation raised while showing. For example, a Result task
                // that is cancelled throws TaskCanceledException, and the flow returns an empty
                // result.
                return new OperationResult<TResult>();
            }
        }

        /// <summary>
        /// The order is attach, run addAction, start if the parent is Starting, await Result,
        /// detach, dispose. The outer finally disposes the controller even if attaching or
        /// addAction throws.
        /// </summary>
        private static async Task<OperationResult<TResult>> ShowControllerAsync<T, TResult>(
          ControllerBase thisController,
          Action addAction,
          T controller)
          where T : ControllerWithResultBase<TResult>
        {
            try
            {
                thisController.AddController(controller);
                // addAction runs with the child attached but before it is started.
                addAction?.Invoke();
                if (thisController.State == ControllerState.Starting)
                    controller.Start();
                OperationResult<TResult> operationResult;
                try
                {
                    operationResult = new OperationResult<TResult>(await controller.Result.ConfigureAwait(true));
                }
                finally
                {
                    // Detaching happens before the outer finally disposes the controller, so it is
                    // never disposed while still attached.
                    thisController.RemoveController(controller);
                }
                return operationResult;
            }
            finally
            {
                if (controller != null)
                    controller.Dispose();
            }
        }

        /// <summary>
        /// Builds synchronously and attaches. Start and disposal are left to the caller and the
        /// parent.
        /// </summary>
        private static T AddController<T>(ControllerBase thisController, IControllerBuilder<T> controllerBuilder) where T : ControllerBase
        {
            T controller = controllerBuilder.Build();
            thisController.AddController(controller);
            return controller;
        }

        /// <summary>
        /// Each option is applied only when non-null, in this order: context, canvas, then prepare
        /// action.
        /// </summary>
        private static void SetupControllerBuilder<TController>(
          IControllerBuilder<TController> controllerBuilder,
          Action<TController> prepareAction,
          IViewContext viewContext,
          ContainerNode canvas)
          where TController : ControllerBase
        {
            if (viewContext != null)
                controllerBuilder.WithContext(viewContext);
            if (canvas != null)
                controllerBuilder.WithCanvas(canvas);
            if (prepareAction == null)
                return;
            controllerBuilder.Set(prepareAction);
        }

        /// <summary>
        /// Uses the same builder setup as the sync forms but finishes with BuildAsync.
        /// </summary>
        private Task<TController> BuildControllerAsync<TController, TResult>(
          Func<IControllerFactory, IControllerBuilder<TController>> createBuilderAction,
          Action<TController> prepareAction,
          IViewContext viewContext,
          ContainerNode canvas)
          where TController : ControllerWithResultBase<TResult>
        {
            return this.CreateControllerBuilder<TController>(createBuilderAction, prepareAction, viewContext, canvas).BuildAsync();
        }

        /// <summary>
        /// Every creation path passes through here. The caller's lambda chooses the factory method
        /// and arguments, and the shared options are then applied.
        /// </summary>
        private IControllerBuilder<TController> CreateControllerBuilder<TController>(
          Func<IControllerFactory, IControllerBuilder<TController>> createBuilderAction,
          Action<TController> prepareAction,
          IViewContext viewContext,
          ContainerNode canvas)
          where TController : ControllerBase
        {
            IControllerBuilder<TController> controllerBuilder = createBuilderAction(this._controllerFactory);
            CreateControllerCommand.SetupControllerBuilder<TController>(controllerBuilder, prepareAction, viewContext, canvas);
            return controllerBuilder;
        }

        /// <summary>
        /// The token is not passed into BuildAsync. It is checked before the build, after a
        /// successful build, and after a failure.
        /// </summary>
        private async Task<OperationResult<TController>> CreateControllerAsync<TController>(
          Func<IControllerFactory, IControllerBuilder<TController>> createBuilderAction,
          Action<TController> prepareAction,
          IViewContext viewContext,
          ContainerNode canvas,
          CancellationToken cancellationToken)
          where TController : ControllerBase
        {
            if (cancellationToken.IsCancellationRequested)
                return new OperationResult<TController>();
            TController controller;
            try
            {
                controller = await this.CreateControllerBuilder<TController>(createBuilderAction, prepareAction, viewContext, canvas).BuildAsync().ConfigureAwait(true);
                // A controller that finishes building after cancellation is disposed rather than
                // returned.
                if (cancellationToken.IsCancellationRequested)
                {
                    controller.Dispose();
                    return new OperationResult<TController>();
                }
            }
            catch (Exception ex)
            {
                // Failures are rethrown unless the token was cancelled, in which case they become
                // an empty result.
                if (!cancellationToken.IsCancellationRequested)
                    throw;
                else
                    return new OperationResult<TController>();
            }
            // The controller is neither attached nor disposed here; its lifetime is left to the
            // caller.
            return new OperationResult<TController>(controller);
        }
    }
}
