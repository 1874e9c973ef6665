/*
 * Drives the whole postcard flow and can switch back and forth between the regular and bonus
 * postcards of a city pair before it finishes. OnStart adds a fade overlay and asks the resolver
 * for the first postcard type. CreatedAndShowController builds the child controller for that type,
 * runs it until it returns a PostcardResult, and disposes it. HandleControllerResult then either
 * completes with Close, flips the type and starts the cycle again, or completes with the
 * connection settings of the city on screen. Close locks input and forwards the close request to
 * the current child.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication.City;
using BB.Features.Postcard.Views;
using BB.Features.Utils;
using BB.MonosyneExt.Scene;
using Core;
using Ioc;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Postcard
{
    public class PostcardController : ControllerWithResultBase<PostcardControllerResult>
    {
        private readonly IPostcardParametersResolver _postcardParametersResolver;
        private readonly IControllerFactory _controllerFactory;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ILocker _locker;
        /// <summary>
        /// Changed only by SwitchCurrentPostcardType, and read by each build cycle and by the
        /// StartGame branch.
        /// </summary>
        private PostcardType _currentPostcardType;
        /// <summary>
        /// Replaced on each build cycle and disposed when that cycle's run ends.
        /// </summary>
        private CityPostcardControllerBase _cityPostcardController;
        private FadeNode _fadeNode;

        public PostcardController(Parameters parameters, Func<Parameters, IPostcardParametersResolver> postcardParametersResolver,
            IControllerFactory controllerFactory, ICreateControllerCommand createControllerCommand,
            ILocker locker)
        {
            _postcardParametersResolver = postcardParametersResolver(parameters);
            _controllerFactory = controllerFactory;
            _locker = locker;
            _createControllerCommand = createControllerCommand;
        }

        public override bool HasFastInitialization { get { return true; } }

        /// <summary>
        /// The lock is taken even when no child exists yet, in which case nothing else happens.
        /// </summary>
        public void Close()
        {
            _locker.Lock();
            if (_cityPostcardController != null)
            {
                _cityPostcardController.Close();
            }
        }

        protected override void OnInitialize()
        {
            // Created during initialization, added to the canvas in OnStart, and removed with
            // destruction in OnDispose.
            _fadeNode = new FadeNode(Canvas.Game, 0.8f);
        }

        protected override void OnStart()
        {
            Canvas.AddChild(_fadeNode);

            _currentPostcardType = _postcardParametersResolver.GetInitalPostcardType();

            CreatedAndShowController(false);
        }

        protected override void OnStop() { }

        protected override void OnDispose()
        {
            Canvas.RemoveChild(_fadeNode, ComponentRemoveMode.Destroy);
        }

        private async void CreatedAndShowController(bool useHorizontalOpenAnimation)
        {
            // When a stop has been requested, a switch that arrives later does not build a new
            // child.
            if (StopToken.IsCancellationRequested)
            {
                return;
            }

            Parameters parameters = _postcardParametersResolver.GetParameters(_currentPostcardType);
            // The resolver returns its cached Parameters object, so this flag stays on that type's
            // instance. The first cycle passes false and every switch passes true.
            parameters.UseHorizontalOpenAnimation = useHorizontalOpenAnimation;

            OperationResult<CityPostcardControllerBase> operationResult;

            switch (_currentPostcardType)
            {
                case PostcardType.Regular:
                    operationResult = await BuildCityPostcardControllerAsync<RegularCityPostcardController>(parameters);
                    break;
                case PostcardType.Bonus:
                    operationResult = await BuildCityPostcardControllerAsync<BonusCityPostcardController>(parameters);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("_currentPostcardType");
            }

            // A cancelled build ends the whole flow as Close.
            if (operationResult.IsCancelled)
            {
                Complete(PostcardControllerResult.Close);
                return;
            }

            _cityPostcardController = operationResult.Result;

            OperationResult<PostcardResult> result;

            // The using block disposes the child once AddAndRemoveControllerAsync returns or
            // throws.
            using (_cityPostcardController)
            {
                result = await _createControllerCommand
                    .AddAndRemoveControllerAsync(this, _cityPostcardController, StopToken);
            }

            // Any result that is not completed, or that is cancelled, is treated as Close.
            var controllerResult = result.IsCompleted && !result.IsCancelled ? result.Result : PostcardResult.Close;
            HandleControllerResult(controllerResult);
        }

        private void HandleControllerResult(PostcardResult result)
        {
            switch (result)
            {
                case PostcardResult.Close:
                    Complete(PostcardControllerResult.Close);
                    break;
                case PostcardResult.SwitchPostcardType:
                    SwitchCurrentPostcardType();
                    // Each switch starts a new build cycle with the sideways open animation. The
                    // cycle keeps looping until a child returns Close or StartGame.
                    CreatedAndShowController(true);
                    break;
                case PostcardResult.StartGame:
                    // The parameters of the current type are used, so the city that loads is the
                    // one whose postcard was on screen.
                    Parameters parameters = _postcardParametersResolver.GetParameters(_currentPostcardType);
                    Complete(PostcardControllerResult.LoadCity(parameters.CityConnectionSettings));
                    break;
            }
        }

        /// <summary>
        /// Creates a child controller of the given type in this controller's view context and
        /// widens its result to the base type. A cancelled creation is mapped to a parameterless
        /// result that carries no controller.
        /// </summary>
        private async Task<OperationResult<CityPostcardControllerBase>> BuildCityPostcardControllerAsync<TController>(Parameters parameters)
            where TController : CityPostcardControllerBase
        {
            OperationResult<TController> result =
                            await
                                _createControllerCommand.CreateControllerAsync<TController, Parameters>(
                                    parameters, null,
                                    ViewContext, null, null, StopToken);
            return result.IsCancelled ? new OperationResult<CityPostcardControllerBase>() : new OperationResult<CityPostcardControllerBase>(result.Result);
        }

        private void SwitchCurrentPostcardType()
        {
            // This toggles between the two types, so Bonus becomes Regular and Regular becomes
            // Bonus.
            _currentPostcardType = _currentPostcardType == PostcardType.Bonus ? PostcardType.Regular : PostcardType.Bonus;
        }

        /// <summary>
        /// Position and PopupViewContext are fixed at construction. The connection settings and the
        /// two flags can be changed by the resolver and the controller.
        /// </summary>
        public class Parameters
        {
            public readonly Monosyne.Vector2D Position;
            public readonly IViewContext PopupViewContext;
            public CityConnectionSettings CityConnectionSettings;
            public bool UseHorizontalOpenAnimation;
            public bool AutoLoad;

            public Parameters(CityConnectionSettings settings, Monosyne.Vector2D position, IViewContext popupViewContext)
            {
                Position = position;
                CityConnectionSettings = settings;
                PopupViewContext = popupViewContext;
            }

            public Parameters(CityConnectionSettings settings, Monosyne.Vector2D position, bool autoLoad,
                IViewContext popupViewContext): this(settings, position,popupViewContext)
            {
               AutoLoad = autoLoad;
            }

            public Parameters Clone()
            {
                // The connection settings are cloned, so a copy's CityId can change without
                // touching the original. Position and the view context are passed over as they
                // are, and both flags are carried across.
                return new Parameters(CityConnectionSettings.Clone(), Position, AutoLoad, PopupViewContext) { UseHorizontalOpenAnimation = UseHorizontalOpenAnimation };
            }
            
        }   
    }
}
