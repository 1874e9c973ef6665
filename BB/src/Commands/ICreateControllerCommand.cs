/*
 * Declares the calls that build controllers and, in the CreateAndAdd and AddAndRemove forms, take
 * a parent controller as well. Each method is generic over the controller type, constrained to
 * ControllerBase, or to ControllerWithResultBase<TResult> for the forms that return a result. Each
 * also takes optional extras: an Action<TController> prepareAction, a view context, a
 * ContainerNode canvas and an IContainer. Synchronous overloads return the controller itself.
 * Asynchronous ones wrap the controller, or its result, in an OperationResult and take a
 * CancellationToken.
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
    /// <summary>
    /// Creates controllers through the controller factory and attaches them to a parent.
    /// </summary>
    public interface ICreateControllerCommand
    {
        /// <summary>
        /// thisController is the parent argument, and every later argument defaults to null, so a
        /// caller may pass only the parent.
        /// </summary>
        TController CreateAndAddController<TController>(ControllerBase thisController,
            Action<TController> prepareAction = null, IViewContext viewContext = null, ContainerNode canvas = null,
            IContainer container = null) where TController : ControllerBase;

        /// <summary>
        /// Unlike the CreateAndAdd forms, this one takes no parent controller.
        /// </summary>
        TController CreateController<TController>(Action<TController> prepareAction = null,
            IViewContext viewContext = null, ContainerNode canvas = null, IContainer container = null)
            where TController : ControllerBase;

        /// <summary>
        /// The TParameters forms put a parameters value of any type before the optional arguments,
        /// and TParameters has no constraint.
        /// </summary>
        TController CreateController<TController, TParameters>(TParameters parameters,
            Action<TController> prepareAction = null, IViewContext viewContext = null, ContainerNode canvas = null,
            IContainer container = null) where TController : ControllerBase;

        TController CreateAndAddController<TController, TParameters>(ControllerBase thisController,
            TParameters parameters, Action<TController> prepareAction = null, IViewContext viewContext = null,
            ContainerNode canvas = null, IContainer container = null) where TController : ControllerBase;

        /// <summary>
        /// Adds an object serviceKey after the parameters value.
        /// </summary>
        TController CreateAndAddControllerByKey<TController, TParameters>(ControllerBase thisController,
            TParameters parameters, object serviceKey, Action<TController> prepareAction = null,
            IViewContext viewContext = null, ContainerNode canvas = null, IContainer container = null)
            where TController : ControllerBase;

        /// <summary>
        /// The result forms yield OperationResult&lt;TResult&gt;, typed by the controller's result
        /// rather than the controller. They add an Action addAction, a CancellationToken and
        /// OverlaySettings.
        /// </summary>
        Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TResult>(ControllerBase thisController,
            Action<TController> prepareAction = null, Action addAction = null, IViewContext viewContext = null,
            ContainerNode canvas = null, IContainer container = null, CancellationToken cancellationToken = default,
            OverlaySettings overlaySettings = null) where TController : ControllerWithResultBase<TResult>;

        Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TParameters, TResult>(
            ControllerBase thisController, TParameters parameters, Action<TController> prepareAction = null,
            Action addAction = null, IViewContext viewContext = null, ContainerNode canvas = null,
            IContainer container = null, CancellationToken cancellationToken = default,
            OverlaySettings overlaySettings = null) where TController : ControllerWithResultBase<TResult>;

        /// <summary>
        /// Takes a controller that is already built rather than a type to create, and its
        /// CancellationToken is required.
        /// </summary>
        Task<OperationResult<TResult>> AddAndRemoveControllerAsync<TResult>(ControllerBase thisController,
            ControllerWithResultBase<TResult> controller, CancellationToken cancellationToken);

        /// <summary>
        /// Here the OperationResult carries the controller itself rather than a result it produces.
        /// </summary>
        Task<OperationResult<TController>> CreateControllerAsync<TController>(Action<TController> prepareAction = null,
            IViewContext viewContext = null, ContainerNode canvas = null, IContainer container = null,
            CancellationToken cancellationToken = default) where TController : ControllerBase;

        Task<OperationResult<TController>> CreateControllerAsync<TController, TParameters>(TParameters parameters,
            Action<TController> prepareAction = null, IViewContext viewContext = null, ContainerNode canvas = null,
            IContainer container = null, CancellationToken cancellationToken = default)
            where TController : ControllerBase;
    }
}
