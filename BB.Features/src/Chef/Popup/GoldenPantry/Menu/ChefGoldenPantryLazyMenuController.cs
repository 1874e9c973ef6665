/*
 * Defers building the golden pantry menu until the user taps a placeholder button. On start it
 * puts the layout in lazy mode and shows the button. A click shows a spinner, downloads the menu's
 * extra assets, creates a ChefGoldenPantryMenuController in the menu placeholder, and waits for
 * that child to bubble ChefGoldenPantryMenuReadyEvent back. _menuCreatedTcs links the asset load
 * to that event. Once it resolves true, the layout leaves lazy mode and a diving event asks the
 * menu to expand.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Common;
using BB.Features.Chef.Domain.Sessions;
using BB.Features.Chef.Infrastructure;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.Common.Events;
using BB.Features.Tutorial.Steps;
using BB.Features.Resources.Remote.Assets;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Core.Utils;

namespace BB.Features.Chef.Popup.GoldenPantry.Menu
{
    internal class ChefGoldenPantryLazyMenuController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IChefResourcesPathResolver _pathResolver;
        private readonly ChefSession _chefSession;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IOverlayFactory _overlayFactory;
        private readonly System.Func<Monosyne.Scene.V3.AbstractNode, IChefGoldenPantryLazyMenuComponent>
            _chefGoldenPantryLazyMenuComponentFactory;

        private readonly ITutorialStepsRepository _tutorialStepsRepository;
        private readonly ChefEventAggregator _eventAggregator;
        private readonly System.Func<string[], IChefAssetLoader> _chefAssetLoaderFactory;

        /// <summary>
        /// Resolves true when the ready event arrives, or false when the asset load fails or the
        /// controller stops. It is null until the first click and is replaced only after a false
        /// result, so a failed load can be retried.
        /// </summary>
        private TaskCompletionSource<bool> _menuCreatedTcs;

        private IChefGoldenPantryLazyMenuButtonView _lazyMenuButtonView;
        /// <summary>
        /// Started in OnStart so the button's show animation is tracked from the moment it appears.
        /// The click handler awaits it after the menu is created, so lazy mode is not left
        /// mid-animation.
        /// </summary>
        private Task _lazyMenuButtonShowingTask;

        private IChefGoldenPantryLazyMenuComponent _lazyMenuComponent;

        public ChefGoldenPantryLazyMenuController(IUiFactory uiFactory,
            IChefResourcesPathResolver pathResolver, ChefSession chefSession, ICreateControllerCommand createControllerCommand, IOverlayFactory overlayFactory,
            System.Func<Monosyne.Scene.V3.AbstractNode, IChefGoldenPantryLazyMenuComponent> chefGoldenPantryLazyMenuComponentFactory, ITutorialStepsRepository tutorialStepsRepository, 
            ChefEventAggregator eventAggregator,
            System.Func<string[], IChefAssetLoader> chefAssetLoaderFactory)
        {
            _uiFactory = uiFactory;
            _pathResolver = pathResolver;
            _chefSession = chefSession;
            _createControllerCommand = createControllerCommand;
            _overlayFactory = overlayFactory;
            _chefGoldenPantryLazyMenuComponentFactory = chefGoldenPantryLazyMenuComponentFactory;
            _tutorialStepsRepository = tutorialStepsRepository;
            _eventAggregator = eventAggregator;
            _chefAssetLoaderFactory = chefAssetLoaderFactory;
        }

        protected override void OnInitialize()
        {
            _lazyMenuComponent = _chefGoldenPantryLazyMenuComponentFactory(Canvas);
            _lazyMenuButtonView =
                _uiFactory.Create<IChefGoldenPantryLazyMenuButtonView>(
                    _pathResolver.GetGoldenPantryLazyMenuButtonViewPath(_chefSession.Id));
        }

        protected override bool HandleEvent(IEvent e)
        {
            // This event can only arrive after CreateMenuAsync has set _menuCreatedTcs and created
            // the child. TrySetResult ignores repeats, and returning true stops the event from
            // bubbling further.
            if (e is ChefGoldenPantryMenuReadyEvent)
            {
                _menuCreatedTcs.TrySetResult(true);
                return true;
            }

            return base.HandleEvent(e);
        }

        protected override void OnStart()
        {
            SetLazyMode(true);
            _lazyMenuButtonShowingTask = _lazyMenuButtonView.WaitForEndShowingAsync();
            _lazyMenuButtonView.Clicked += OnLazyMenuButtonClicked;
        }

        protected override void OnStop() => _lazyMenuButtonView.Clicked -= OnLazyMenuButtonClicked;

        protected override void OnDispose()
        {
            _lazyMenuButtonView.RemoveFromParentSafe();
            _lazyMenuButtonView.Dispose();
        }

        /// <summary>
        /// Both awaits sit inside the overlay's using block. The spinner therefore stays up until
        /// the menu load resolves and the button's showing wait ends or is cut short by StopToken.
        /// </summary>
        private async void OnLazyMenuButtonClicked()
        {
            bool isMenuCreated;
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerOverlay))
            {
                isMenuCreated = await CreateMenuAsync();

                await _lazyMenuButtonShowingTask.WithFastCancellationSafe(StopToken);
            }

            // IsControllerAlive skips the switch if the controller went away during the awaits. On
            // a false result the button stays in place, so another click starts a fresh load.
            if (isMenuCreated && IsControllerAlive)
            {
                SetLazyMode(false);
                // The diving event travels down to the newly added menu controller, whose
                // HandleEvent expands the menu.
                DispatchDivingEvent(ChefGoldenPantryRequestExpandMenuEvent.Default);
            }
        }

        /// <summary>
        /// Lazy mode places the button inside its placeholder. Non-lazy mode removes it again and
        /// switches the layout to show the created menu.
        /// </summary>
        private void SetLazyMode(bool isEnabled)
        {
            if (isEnabled)
            {
                _lazyMenuComponent.ToLazyMode();
                _lazyMenuComponent.MenuLazyButtonPlaceholder.AddChild(_lazyMenuButtonView);
            }
            else
            {
                _lazyMenuComponent.ToNonLazyMode();
                _lazyMenuComponent.MenuLazyButtonPlaceholder.RemoveChild(_lazyMenuButtonView);
            }
        }

        private async Task<bool> CreateMenuAsync()
        {
            // A new load starts only on the first call or after a previous attempt resolved false.
            // While a load is pending or after success, callers share the existing task. For
            // example, a second click during loading awaits the first load's task.
            if (_menuCreatedTcs == null || _menuCreatedTcs.Task.IsCompleted && !_menuCreatedTcs.Task.Result)
            {
                // RunContinuationsAsynchronously keeps the awaiting click handler from running
                // inline inside HandleEvent when the ready event sets the result.
                _menuCreatedTcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                // The resource paths are mapped to content keys and loaded together before the
                // menu controller exists, because its view and dish templates come from them.
                bool isMenuAssetLoaded = await
                    _chefAssetLoaderFactory(GetMenuAdditionalResourcePaths().Select(ResourceMetadataUtils.GetContentNodeKey).ToArray())
                        .LoadAssetsAsync(DownloadSettings.Default, StopToken);

                // When loading failed or the controller stopped meanwhile, the task resolves false
                // right away rather than waiting for a ready event that will never come.
                if (isMenuAssetLoaded && !StopToken.IsCancellationRequested)
                {
                    // The result is not set here. It waits for the child's ready event, which the
                    // child sends at the end of its own start.
                    _createControllerCommand.CreateAndAddController<ChefGoldenPantryMenuController>(this,
                        canvas: _lazyMenuComponent.MenuPlaceholder);
                }
                else
                {
                    _menuCreatedTcs.TrySetResult(false);
                }
            }

            return await _menuCreatedTcs.Task;
        }

        /// <summary>
        /// Yields the menu view path and the two menu-dish ingredient template paths for the
        /// current session, matching what the menu controller creates.
        /// </summary>
        private IEnumerable<string> GetMenuAdditionalResourcePaths()
        {
            yield return _pathResolver.GetMenuViewPath(_chefSession.Id);

            yield return _pathResolver.GetIngredientTemplatePath(_chefSession.Id,
                ChefIngredientTemplateType.MenuDish);

            yield return _pathResolver.GetIngredientTemplatePath(_chefSession.Id,
                ChefIngredientTemplateType.MenuDishMissingIngredientIndication);
        }
    }
}
