/*
 * Adapter overloads that let callers keep their own parameter names and orders, while every
 * creation goes to the command's overloads that use the names viewContext, canvas, container,
 * prepareAction, addAction and cancellationToken. Each overload only renames, chooses among
 * aliases and forwards; nothing is stored. Where several aliases map to one target, ?? takes the
 * first non-null node or context, and CanBeCanceled checks take the first token that can be
 * cancelled, so passing two aliases silently drops the later one. The second class adds
 * room-feature forms, including one that awaits creation and then runs an async initializer.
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
    /// The call forms of the root controller and the standalone tutorial, which name the command's
    /// parameters otherwise: the canvas as viewNode, canvas or parent, the container as scope, the
    /// cancellation token as stopToken or token, the add action as onFinished. The joker and pick
    /// crab name the child's view context childContext or childViewContext, the hidden objects
    /// tutorials the canvas container or attachPoint.
    /// </summary>
    public static class CreateControllerCommandExtensions
    {
        /// <summary>
        /// Renames viewNode to canvas. When no view context or node is given, both reach the
        /// command as null.
        /// </summary>
        public static TController CreateAndAddController<TController>(this ICreateControllerCommand command,
            ControllerBase thisController, IViewContext viewContext = null, ContainerNode viewNode = null)
            where TController : ControllerBase =>
            command.CreateAndAddController<TController>(thisController, viewContext: viewContext, canvas: viewNode);

        // The legacy HUD's forms (BB.App Hud/HudController): the canvas as parent.
        public static TController CreateAndAddController<TController, TParameters>(this ICreateControllerCommand command,
            ControllerBase thisController, TParameters parameters, IViewContext viewContext = null, ContainerNode parent = null)
            where TController : ControllerBase =>
            command.CreateAndAddController<TController, TParameters>(thisController, parameters, viewContext: viewContext, canvas: parent);

        /// <summary>
        /// Parameterised async create: parent becomes canvas and the token is passed unchanged, so
        /// a default token reaches the command as default. No container is forwarded.
        /// </summary>
        public static Task<OperationResult<TController>> CreateControllerAsync<TController, TParameters>(
            this ICreateControllerCommand command, TParameters parameters, IViewContext viewContext = null,
            ContainerNode parent = null, CancellationToken cancellationToken = default)
            where TController : ControllerBase =>
            command.CreateControllerAsync<TController, TParameters>(parameters, viewContext: viewContext, canvas: parent,
                cancellationToken: cancellationToken);

        /// <summary>
        /// Four canvas aliases and three tokens each collapse to one value. Canvas is viewNode ??
        /// canvas ?? parent ?? parentView, so with parent = a and parentView = b only a is used.
        /// The token is stopToken if it can be cancelled, else token, else cancellationToken.
        /// Default tokens report CanBeCanceled as false, so a caller who passes only
        /// cancellationToken still has it honoured. scope is passed as container.
        /// </summary>
        public static Task<OperationResult<TController>> CreateControllerAsync<TController>(
            this ICreateControllerCommand command, IViewContext viewContext = null, ContainerNode viewNode = null,
            ContainerNode canvas = null, ContainerNode parent = null, IContainer scope = null,
            CancellationToken stopToken = default, CancellationToken token = default,
            ContainerNode parentView = null, CancellationToken cancellationToken = default)
            where TController : ControllerBase =>
            command.CreateControllerAsync<TController>(viewContext: viewContext, canvas: viewNode ?? canvas ?? parent ?? parentView,
                container: scope, cancellationToken: stopToken.CanBeCanceled ? stopToken : token.CanBeCanceled ? token : cancellationToken);

        /// <summary>
        /// Canvas is viewNode ?? canvas and scope becomes container. The token is stopToken when it
        /// can be cancelled; otherwise token is passed, even when token is default too.
        /// </summary>
        public static Task<OperationResult<TController>> CreateControllerAsync<TController, TParameters>(
            this ICreateControllerCommand command, TParameters parameters, IViewContext viewContext = null,
            ContainerNode viewNode = null, IContainer scope = null, CancellationToken stopToken = default,
            ContainerNode canvas = null, CancellationToken token = default)
            where TController : ControllerBase =>
            command.CreateControllerAsync<TController, TParameters>(parameters, viewContext: viewContext,
                canvas: viewNode ?? canvas, container: scope, cancellationToken: stopToken.CanBeCanceled ? stopToken : token);

        /// <summary>
        /// onFinished is passed as addAction and no prepare action is sent. Canvas is viewNode ??
        /// canvas. For the token, stopToken = CancellationToken.None with token from a live source
        /// gives token, because None reports CanBeCanceled as false.
        /// </summary>
        public static Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TResult>(
            this ICreateControllerCommand command, ControllerBase thisController, Action onFinished = null,
            IViewContext viewContext = null, ContainerNode viewNode = null, ContainerNode canvas = null,
            CancellationToken stopToken = default, CancellationToken token = default)
            where TController : ControllerWithResultBase<TResult> =>
            command.CreateAndAddControllerAsync<TController, TResult>(thisController, addAction: onFinished,
                viewContext: viewContext, canvas: viewNode ?? canvas, cancellationToken: stopToken.CanBeCanceled ? stopToken : token);

        /// <summary>
        /// Canvas is viewNode ?? parent, scope becomes container, and the token follows the
        /// stopToken-then-token rule. No view context argument is forwarded.
        /// </summary>
        public static Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TParameters, TResult>(
            this ICreateControllerCommand command, ControllerBase thisController, TParameters parameters,
            ContainerNode viewNode = null, ContainerNode parent = null, IContainer scope = null,
            CancellationToken stopToken = default, CancellationToken token = default)
            where TController : ControllerWithResultBase<TResult> =>
            command.CreateAndAddControllerAsync<TController, TParameters, TResult>(thisController, parameters,
                canvas: viewNode ?? parent, container: scope,
                cancellationToken: stopToken.CanBeCanceled ? stopToken : token);

        /// <summary>
        /// childContext ?? childViewContext picks the view context, so childContext wins when both
        /// are given. No canvas or token is passed, so those parameters take their defaults in the
        /// forwarded call.
        /// </summary>
        public static Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TParameters, TResult>(
            this ICreateControllerCommand command, ControllerBase thisController, TParameters parameters,
            IViewContext childContext = null, IViewContext childViewContext = null, IContainer container = null)
            where TController : ControllerWithResultBase<TResult> =>
            command.CreateAndAddControllerAsync<TController, TParameters, TResult>(thisController, parameters,
                viewContext: childContext ?? childViewContext, container: container);

        /// <summary>
        /// Here container is a ContainerNode, not an IContainer. It feeds canvas together with
        /// attachPoint as container ?? attachPoint, and no IContainer is forwarded.
        /// </summary>
        public static Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TParameters, TResult>(
            this ICreateControllerCommand command, ControllerBase thisController, TParameters parameters,
            ContainerNode container = null, ContainerNode attachPoint = null, IViewContext viewContext = null)
            where TController : ControllerWithResultBase<TResult> =>
            command.CreateAndAddControllerAsync<TController, TParameters, TResult>(thisController, parameters,
                viewContext: viewContext, canvas: container ?? attachPoint);

        // The call form of BB.Features' coloring studio: the view context as childViewContext, the canvas as
        // contentParent (the container keeps it apart from the viewContext/contentContainer form).
        public static Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TParameters, TResult>(
            this ICreateControllerCommand command, ControllerBase thisController, TParameters parameters,
            IViewContext childViewContext, ContainerNode contentParent, IContainer container = null)
            where TController : ControllerWithResultBase<TResult> =>
            command.CreateAndAddControllerAsync<TController, TParameters, TResult>(thisController, parameters,
                viewContext: childViewContext, canvas: contentParent, container: container);

        // The call form of BB.Features' blast minigame: the command's own order, the token as stopToken.
        public static Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TParameters, TResult>(
            this ICreateControllerCommand command, ControllerBase thisController, TParameters parameters,
            Action<TController> prepareAction, Action addAction, IViewContext viewContext, ContainerNode canvas,
            CancellationToken stopToken)
            where TController : ControllerWithResultBase<TResult> =>
            command.CreateAndAddControllerAsync<TController, TParameters, TResult>(thisController, parameters,
                prepareAction, addAction, viewContext, canvas, cancellationToken: stopToken);

        // The call forms of BB.App's Facelift lobby: the view context as popupViewContext, the canvas as
        // contentContainer, rootNode or parent, the prepare action as onCreated, the token as token.
        public static TController CreateAndAddController<TController>(this ICreateControllerCommand command,
            ControllerBase thisController, Action<TController> onCreated = null, IViewContext viewContext = null,
            ContainerNode parent = null)
            where TController : ControllerBase =>
            command.CreateAndAddController<TController>(thisController, onCreated, viewContext, parent);

        /// <summary>
        /// popupViewContext ?? viewContext lets the popup context win when both are given.
        /// contentContainer becomes canvas, and no container or token is forwarded.
        /// </summary>
        public static TController CreateAndAddController<TController, TParameters>(this ICreateControllerCommand command,
            ControllerBase thisController, TParameters parameters, IViewContext viewContext = null,
            IViewContext popupViewContext = null, ContainerNode contentContainer = null)
            where TController : ControllerBase =>
            command.CreateAndAddController<TController, TParameters>(thisController, parameters,
                viewContext: popupViewContext ?? viewContext, canvas: contentContainer);

        /// <summary>
        /// Forwards by position after the parameters, so onCreated takes the prepare-action place,
        /// then viewContext, then parent as the canvas.
        /// </summary>
        public static TController CreateAndAddController<TController, TParameters>(this ICreateControllerCommand command,
            ControllerBase thisController, TParameters parameters, Action<TController> onCreated,
            IViewContext viewContext = null, ContainerNode parent = null)
            where TController : ControllerBase =>
            command.CreateAndAddController<TController, TParameters>(thisController, parameters, onCreated, viewContext, parent);

        /// <summary>
        /// parent here is the owning controller, not a canvas, and component carries the child's
        /// parameters. contentContainer becomes canvas; no token or container is forwarded.
        /// </summary>
        public static Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TParameters, TResult>(
            this ICreateControllerCommand command, ControllerBase parent, TParameters component,
            IViewContext viewContext = null, ContainerNode contentContainer = null)
            where TController : ControllerWithResultBase<TResult> =>
            command.CreateAndAddControllerAsync<TController, TParameters, TResult>(parent, component,
                viewContext: viewContext, canvas: contentContainer);

        /// <summary>
        /// rootNode is required and becomes canvas. The token is passed unchanged, and no view
        /// context or container is forwarded.
        /// </summary>
        public static Task<OperationResult<TController>> CreateControllerAsync<TController, TParameters>(
            this ICreateControllerCommand command, TParameters parameters, ContainerNode rootNode,
            CancellationToken token = default)
            where TController : ControllerBase =>
            command.CreateControllerAsync<TController, TParameters>(parameters, canvas: rootNode, cancellationToken: token);

        /// <summary>
        /// Only the owning controller and a token are forwarded. No parameters, view context,
        /// canvas or actions are set.
        /// </summary>
        public static Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TResult>(
            this ICreateControllerCommand command, ControllerBase thisController, CancellationToken token)
            where TController : ControllerWithResultBase<TResult> =>
            command.CreateAndAddControllerAsync<TController, TResult>(thisController, cancellationToken: token);

        /// <summary>
        /// View context, canvas and token are all required and forwarded by name. No prepare or add
        /// action is passed.
        /// </summary>
        public static Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TParameters, TResult>(
            this ICreateControllerCommand command, ControllerBase thisController, TParameters parameters,
            IViewContext viewContext, ContainerNode canvas, CancellationToken token)
            where TController : ControllerWithResultBase<TResult> =>
            command.CreateAndAddControllerAsync<TController, TParameters, TResult>(thisController, parameters,
                viewContext: viewContext, canvas: canvas, cancellationToken: token);

        // The bingo room's form: the prepare action as initController, the token as stopToken.
        public static Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TParameters, TResult>(
            this ICreateControllerCommand command, ControllerBase thisController, TParameters parameters,
            Action<TController> initController, CancellationToken stopToken) where TController : ControllerWithResultBase<TResult>
            => command.CreateAndAddControllerAsync<TController, TParameters, TResult>(thisController, parameters, initController, cancellationToken: stopToken);

        /// <summary>
        /// The inventory's open command's form: actions run before the controller is added (as its
        /// prepare action) and after it (the add action).
        /// </summary>
        public static Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TParameters, TResult>(
            this ICreateControllerCommand command, ControllerBase thisController, TParameters parameters,
            Action beforeControllerAdded, Action afterControllerAdded, IViewContext viewContext = null,
            CancellationToken token = default)
            where TController : ControllerWithResultBase<TResult> =>
            command.CreateAndAddControllerAsync<TController, TParameters, TResult>(thisController, parameters,
                prepareAction: beforeControllerAdded == null ? (Action<TController>) null : _ => beforeControllerAdded(),
                addAction: afterControllerAdded, viewContext: viewContext, cancellationToken: token);

        /// <summary>
        /// BB.App's friends centre opening: the add action as onPanelOpened, the token as stopToken.
        /// </summary>
        public static Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TParameters, TResult>(
            this ICreateControllerCommand command, ControllerBase thisController, TParameters parameters,
            Action onPanelOpened, IViewContext viewContext = null, CancellationToken stopToken = default)
            where TController : ControllerWithResultBase<TResult> =>
            command.CreateAndAddControllerAsync<TController, TParameters, TResult>(thisController, parameters,
                addAction: onPanelOpened, viewContext: viewContext, cancellationToken: stopToken);

        /// <summary>
        /// The craft and blast save-up controllers' form: the token as stopToken, with a view context.
        /// </summary>
        public static Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TParameters, TResult>(
            this ICreateControllerCommand command, ControllerBase thisController, TParameters parameters,
            CancellationToken stopToken, IViewContext viewContext)
            where TController : ControllerWithResultBase<TResult> =>
            command.CreateAndAddControllerAsync<TController, TParameters, TResult>(thisController, parameters,
                viewContext: viewContext, cancellationToken: stopToken);

        /// <summary>
        /// BB.App's Facelift map panel names the canvas parentNode.
        /// </summary>
        public static TController CreateAndAddController<TController>(this ICreateControllerCommand command,
            ControllerBase thisController, ContainerNode parentNode, IViewContext viewContext)
            where TController : ControllerBase =>
            command.CreateAndAddController<TController>(thisController, viewContext: viewContext, canvas: parentNode);

        /// <summary>
        /// BB.Bingo's pre-game rack module names the parent controller controller, the canvas viewRoot and
        /// the container parentContainer.
        /// </summary>
        public static TController CreateAndAddController<TController>(this ICreateControllerCommand command,
            ControllerBase controller, IViewContext viewContext, ContainerNode viewRoot, IContainer parentContainer)
            where TController : ControllerBase =>
            command.CreateAndAddController<TController>(controller, viewContext: viewContext, canvas: viewRoot, container: parentContainer);

        // The story trail mini game's form (BB.Bingo): a child controller with a unit result, in the given context.
        public static Task<OperationResult<Monosyne.Unit>> CreateAndAddControllerAsync<TController>(this ICreateControllerCommand command,
            ControllerBase thisController, IViewContext context = null, CancellationToken token = default)
            where TController : ControllerWithResultBase<Monosyne.Unit> =>
            command.CreateAndAddControllerAsync<TController, Monosyne.Unit>(thisController, viewContext: context, cancellationToken: token);

        // The same form with the child controller's parameters (the story trail mini game's session).
        public static Task<OperationResult<Monosyne.Unit>> CreateAndAddControllerAsync<TController, TParameters>(this ICreateControllerCommand command,
            ControllerBase thisController, TParameters parameters, IViewContext context = null, CancellationToken token = default)
            where TController : ControllerWithResultBase<Monosyne.Unit> =>
            command.CreateAndAddControllerAsync<TController, TParameters, Monosyne.Unit>(thisController, parameters, viewContext: context, cancellationToken: token);

        /// <summary>
        /// BB.Bingo's ball caller names the canvas canvasNode.
        /// </summary>
        public static TController CreateAndAddController<TController>(this ICreateControllerCommand command,
            ControllerBase thisController, IViewContext viewContext, ContainerNode canvasNode, Action<TController> prepareAction = null)
            where TController : ControllerBase =>
            command.CreateAndAddController<TController>(thisController, prepareAction, viewContext, canvasNode);

        /// <summary>
        /// BB.Bingo's Chef room module names the canvas container. The synchronous command takes no overlay settings:
        /// the unused overlaySettings only keeps this signature apart from the canvasNode form above.
        /// </summary>
        public static TController CreateAndAddController<TController>(this ICreateControllerCommand command,
            ControllerBase thisController, IViewContext viewContext, ContainerNode container, OverlaySettings overlaySettings = null)
            where TController : ControllerBase =>
            command.CreateAndAddController<TController>(thisController, viewContext: viewContext, canvas: container);

        /// <summary>
        /// Unlike the synchronous container form, this async form forwards overlaySettings, so a
        /// null setting reaches the command as null. The token is passed unchanged.
        /// </summary>
        public static Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TResult>(
            this ICreateControllerCommand command, ControllerBase thisController, IViewContext viewContext,
            ContainerNode container, CancellationToken token, OverlaySettings overlaySettings = null)
            where TController : ControllerWithResultBase<TResult> =>
            command.CreateAndAddControllerAsync<TController, TResult>(thisController, viewContext: viewContext,
                canvas: container, cancellationToken: token, overlaySettings: overlaySettings);

        /// <summary>
        /// BB.Bingo's HiddenObjects module names the canvas rootPlaceholder.
        /// </summary>
        public static TController CreateAndAddController<TController>(this ICreateControllerCommand command,
            ControllerBase thisController, ContainerNode rootPlaceholder, IViewContext viewContext = null,
            Action<TController> prepareAction = null)
            where TController : ControllerBase =>
            command.CreateAndAddController<TController>(thisController, prepareAction, viewContext, rootPlaceholder);

        /// <summary>
        /// BB.Bingo's minions round controller names the canvas parentNode.
        /// </summary>
        public static Task<OperationResult<TController>> CreateControllerAsync<TController, TParameters>(
            this ICreateControllerCommand command, TParameters parameters, ContainerNode parentNode)
            where TController : ControllerBase =>
            command.CreateControllerAsync<TController, TParameters>(parameters, canvas: parentNode);

        /// <summary>
        /// BB.Bingo's puzzle rack names the parent controller parent.
        /// </summary>
        public static TController CreateAndAddController<TController, TParameters>(this ICreateControllerCommand command,
            ControllerBase parent, TParameters parameters)
            where TController : ControllerBase =>
            command.CreateAndAddController<TController, TParameters>(parent, parameters, prepareAction: null);

        /// <summary>
        /// BB.Bingo's room tutorial module factory names the canvas view.
        /// </summary>
        public static TController CreateController<TController>(this ICreateControllerCommand command,
            IViewContext viewContext, ContainerNode view)
            where TController : ControllerBase =>
            command.CreateController<TController>(viewContext: viewContext, canvas: view);

        /// <summary>
        /// BB.Bingo's coloring room module names the canvas parentView (the view context required keeps
        /// this form apart from the rootPlaceholder one).
        /// </summary>
        public static TController CreateAndAddController<TController>(this ICreateControllerCommand command,
            ControllerBase thisController, ContainerNode parentView, IViewContext viewContext, IContainer container = null)
            where TController : ControllerBase =>
            command.CreateAndAddController<TController>(thisController, viewContext: viewContext, canvas: parentView, container: container);
    }

    /// <summary>
    /// BB.Bingo's thanksgiving and catch-and-fire modules' call forms: an async initializer run on the
    /// created controller, the parent controller as parentController or parent, the parameters as
    /// createParameters, the prepare action as onCreate, the canvas as parentNode, the token as token.
    /// </summary>
    public static class CreateControllerCommandRoomFeatureExtensions
    {
        /// <summary>
        /// Awaits the command's creation, then runs the initializer on the created controller, and
        /// returns the same result object. The returned task finishes only after the initializer
        /// has finished.
        /// </summary>
        public static async Task<OperationResult<TController>> CreateControllerAsync<TController>(
            this ICreateControllerCommand command, Func<TController, Task> asyncInitializer,
            IViewContext viewContext = null, ContainerNode canvas = null, CancellationToken token = default)
            where TController : ControllerBase
        {
            // The token only governs creation; it is not passed to the initializer.
            var result = await command.CreateControllerAsync<TController>(viewContext: viewContext, canvas: canvas,
                cancellationToken: token);
            // The initializer runs only when the result reports IsCompleted and an initializer was
            // supplied. Otherwise the result is returned as is, so the initializer never sees
            // result.Result from a result that is not completed.
            if (result.IsCompleted && asyncInitializer != null)
            {
                // An exception thrown by the initializer comes out of this method's task, and the
                // creation result is not returned in that case.
                await asyncInitializer(result.Result);
            }

            return result;
        }

        /// <summary>
        /// parentNode becomes canvas and parentController is the owning controller. No prepare
        /// action, container or token is forwarded.
        /// </summary>
        public static TController CreateAndAddController<TController, TParameters>(this ICreateControllerCommand command,
            ControllerBase parentController, TParameters parameters, IViewContext viewContext = null,
            ContainerNode parentNode = null)
            where TController : ControllerBase =>
            command.CreateAndAddController<TController, TParameters>(parentController, parameters,
                viewContext: viewContext, canvas: parentNode);

        /// <summary>
        /// Forwards by position, so onCreate takes the prepare-action place, followed by
        /// viewContext and canvas. createParameters is the child's parameters.
        /// </summary>
        public static TController CreateAndAddController<TController, TParameters>(this ICreateControllerCommand command,
            ControllerBase parent, TParameters createParameters, Action<TController> onCreate,
            IViewContext viewContext = null, ContainerNode canvas = null)
            where TController : ControllerBase =>
            command.CreateAndAddController<TController, TParameters>(parent, createParameters, onCreate, viewContext, canvas);

        /// <summary>
        /// View context and token are required and forwarded by name. No canvas, container or
        /// actions are passed.
        /// </summary>
        public static Task<OperationResult<TResult>> CreateAndAddControllerAsync<TController, TParameters, TResult>(
            this ICreateControllerCommand command, ControllerBase thisController, TParameters parameters,
            IViewContext viewContext, CancellationToken token)
            where TController : ControllerWithResultBase<TResult> =>
            command.CreateAndAddControllerAsync<TController, TParameters, TResult>(thisController, parameters,
                viewContext: viewContext, cancellationToken: token);
    }
}
