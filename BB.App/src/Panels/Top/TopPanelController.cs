/*
 * Builds the top panel. It creates the view from a resolved path, wraps it in a ScalableNode built
 * on the game canvas, and fills the view's placeholders with child widget controllers; the
 * one-reward and piggy widgets are added only when their settings enable them. OnStart and OnStop
 * only attach and detach the scalable node, so the widgets persist across stops until OnDispose.
 * HandleEvent reacts to game, layout, postcard, credits, store and coins events by updating the
 * view or the timer-decoration flag.
 */
namespace BB.App.Panels.Top
{
    using BB.App.Events;
    using BB.Assets;
    using BB.Assets.Nodes;
    using BB.Commands;
    using BB.Controllers;
    using BB.Features.OneReward;
    using BB.Features.Piggy.Common.Data;
    using BB.Features.Piggy.Common.Events;
    using BB.Features.Postcard.Events;
    using BB.Features.Store.Commands;
    using BB.Features.Store.Impression;
    using BB.Features.Store.Models;
    using BB.Features.TopPanel;
    using BB.Features.TopPanel.Widgets;
    using BB.Features.TopPanel.Widgets.Boosts;
    using BB.Features.TopPanel.Widgets.Coins;
    using BB.Features.TopPanel.Widgets.Common.Event;
    using BB.Features.TopPanel.Widgets.Credits;
    using BB.Features.TopPanel.Widgets.Credits.Events;
    using BB.Features.TopPanel.Widgets.Experience;
    using BB.Features.TopPanel.Widgets.OneReward;
    using BB.Features.TopPanel.Widgets.Piggy;
    using BB.Features.TopPanel.Widgets.PowerUps;
    using BB.Features.TopPanel.Views;
    using BB.Features.Events;
    using Monosyne.Scene.V3;

    public class TopPanelController : ControllerBase
    {
        /// <summary>
        /// Carries the appearance configuration that decides background visibility, whether the VIP
        /// logo is managed and the piggy widget's hover sound.
        /// </summary>
        public class Parameters
        {
            public readonly TopPanelAppearanceConfiguration TopPanelAppearanceConfiguration;

            public Parameters(TopPanelAppearanceConfiguration topPanelAppearanceConfiguration)
            {
                this.TopPanelAppearanceConfiguration = topPanelAppearanceConfiguration;
            }
        }

        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly OneRewardServiceSettings _oneRewardServiceSettings;
        private readonly IPiggyService _piggyService;
        private readonly IUiFactory _uiFactory;
        private readonly ITopPanelViewPathResolver _pathResolver;
        private readonly IOpenStoreCommand _openStoreCommand;
        private readonly ITopTimerDecorationAvailabilityProvider _topTimerDecorationAvailabilityProvider;
        private readonly Parameters _parameters;

        private ITopPanelView _view;
        /// <summary>
        /// This wrapper, not the view itself, is what OnStart adds to the canvas.
        /// </summary>
        private ScalableNode _scalableNode;

        public TopPanelController(Parameters parameters,
            ICreateControllerCommand createControllerCommand,
            OneRewardServiceSettings oneRewardServiceSettings,
            IPiggyService piggyService,
            IUiFactory uiFactory,
            ITopPanelViewPathResolver pathResolver,
            IOpenStoreCommand openStoreCommand,
            ITopTimerDecorationAvailabilityProvider topTimerDecorationAvailabilityProvider)
        {
            _createControllerCommand = createControllerCommand;
            _uiFactory = uiFactory;
            _oneRewardServiceSettings = oneRewardServiceSettings;
            _piggyService = piggyService;
            _pathResolver = pathResolver;
            _openStoreCommand = openStoreCommand;
            _topTimerDecorationAvailabilityProvider = topTimerDecorationAvailabilityProvider;
            _parameters = parameters;
        }

        protected override void OnInitialize()
        {
            _view = _uiFactory.Create<ITopPanelView>(_pathResolver.GetViewPath(), true);

            // The view goes inside a ScalableNode built from Canvas.Game, and each widget
            // controller is created into its own placeholder in the view.
            _scalableNode = new ScalableNode(Canvas.Game);
            _scalableNode.AddChild(_view);
            CreateAndAddController<ExperienceWidgetController>(_view.ExperiencePlaceholder);
            CreateAndAddController<CoinsWidgetController>(_view.CoinsPlaceholder);
            CreateAndAddController<CreditsWidgetController>(_view.CreditsPlaceholder);
            CreateAndAddController<PowerUpsWidgetController>(_view.PowerUpsPlaceholder);
            CreateAndAddController<BoostsWidgetController>(_view.BoostPlaceholder);
            // The one-reward widget is created only when its service setting is on; otherwise its
            // placeholder stays empty.
            if (_oneRewardServiceSettings.Enabled)
            {
                CreateAndAddController<OneRewardWidgetController>(_view.OneRewardPlaceholder);
            }

            if (_piggyService.IsConfigEnabled)
            {
                // The piggy widget needs typed parameters, so it calls the command's two-type
                // overload directly instead of the helper below.
                PiggyWidgetController.Parameters parameters = new PiggyWidgetController.Parameters(_parameters.TopPanelAppearanceConfiguration.PiggyWidgetHoverSoundIsEnabled);
                _createControllerCommand.CreateAndAddController<PiggyWidgetController, PiggyWidgetController.Parameters>(this, parameters, null, null, _view.PiggyPlaceholder);
            }

            // Icon visibility follows IsNotDisabled, a separate check from the IsConfigEnabled
            // test used for the widget above.
            if (_piggyService.IsNotDisabled)
            {
                _view.ShowPiggyIcon();
            }
            else
            {
                _view.HidePiggyIcon();
            }

            // The background is hidden once here, and the same setting also makes
            // SetVipLogoVisibility skip its work.
            if (!_parameters.TopPanelAppearanceConfiguration.TopPanelBackgroundIsVisible)
            {
                _view.HideBackground();
            }
        }

        protected override void OnStart()
        {
            this.Canvas.AddChild(_scalableNode);
        }

        protected override void OnStop()
        {
            this.Canvas.RemoveChild(_scalableNode);
        }

        protected override void OnDispose()
        {
            // The view is detached from the scalable node before the node is disposed, then
            // disposed on its own.
            _scalableNode.RemoveChild(_view);
            _scalableNode.Dispose();
            this._view.Dispose();
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // Game enter and exit toggle timer-decoration availability and, like the layout
                // cases, return false without calling the base handler.
                case GameEnteredEvent _:
                    _topTimerDecorationAvailabilityProvider.IsAvailable = false;
                    return false;
                case GameExitEvent _:
                    _topTimerDecorationAvailabilityProvider.IsAvailable = true;
                    return false;
                case ActivateRegularTopPanelLayoutEvent _:
                    _view.HidePiggyIcon();
                    return false;
                case ActivatePiggyTopPanelLayoutEvent _:
                    _view.ShowPiggyIcon();
                    return false;
                // The postcard events move the whole view out and back in, and are consumed.
                case PostcardOpenEvent _:
                    _view.MoveOut();
                    return true;
                case PostcardCloseEvent _:
                    _view.MoveIn();
                    return true;
                case CreditsWidgetUpdatedEvent creditsWidgetUpdatedEvent:
                    SetVipLogoVisibility(creditsWidgetUpdatedEvent.SaleTimerHidden);
                    return true;
                case OpenStoreEvent openStoreEvent:
                    OpenStore(openStoreEvent.StoreTab, openStoreEvent.StoreOpeningContext);
                    return true;
                case CoinsWidgetVisibilityEvent coinsWidgetVisibilityEvent:
                    _view.SetCoinsWidgetVisibility(coinsWidgetVisibilityEvent.Visible);
                    return true;
            }

            return base.HandleEvent(e);
        }

        /// <summary>
        /// Acts only when the background is visible. For example, saleTimerHidden true with the
        /// logo not shown calls ShowVipLogo, and false with the logo not hidden calls HideVipLogo.
        /// In any other case nothing changes, so repeated updates do not re-trigger the view.
        /// </summary>
        private void SetVipLogoVisibility(bool saleTimerHidden)
        {
            if (!_parameters.TopPanelAppearanceConfiguration.TopPanelBackgroundIsVisible)
            {
                return;
            }

            if (saleTimerHidden && !_view.IsVipLogoShown)
            {
                _view.ShowVipLogo();
            }
            else if (!saleTimerHidden && !_view.IsVipLogoHidden)
            {
                _view.HideVipLogo();
            }
        }

        /// <summary>
        /// HandleEvent consumes the store event at once while this store command runs on without
        /// being awaited by the caller.
        /// </summary>
        private async void OpenStore(StoreTab storeTab, StoreOpeningContext openingContext)
        {
            await _openStoreCommand.ExecuteAsync(this, storeTab, openingContext);
        }

        /// <summary>
        /// Helper for widget controllers without parameters; it passes null for the two middle
        /// arguments and adds the controller into the given placeholder.
        /// </summary>
        private T CreateAndAddController<T>(ContainerNode canvas)
            where T : ControllerBase
        {
            return _createControllerCommand.CreateAndAddController<T>(this, null, null, canvas);
        }
    }
}
