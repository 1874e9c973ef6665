/*
 * Builds the lobby's widget bar. On start it creates the widgets view asynchronously, arranges it
 * through the layout manager and creates one child controller per widget component. The piggy
 * widget is added only when its config is enabled, and the view is added to the canvas last. If
 * the start is cancelled while the view is being built, nothing is created. OnStop removes the
 * view and clears it, and skips this step if no view was ever set.
 */
using BB.App.Facelift.UserInterface.Common;
using BB.App.Facelift.UserInterface.Views;
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Piggy.Common.Data;
using BB.Utils;
using BB.App.Facelift.UserInterface.Widgets.Piggy;
using BB.App.Facelift.UserInterface.Widgets.MetaEvents;
using BB.App.Facelift.UserInterface.Widgets.MetaFeatures;

namespace BB.App.Facelift.UserInterface.Widgets
{
    /// <summary>
    /// Carries settings passed into this controller. Only the piggy widget's hover-sound flag is
    /// held here.
    /// </summary>
    public class UserInterfaceWidgetsConfiguration
    {
        public readonly bool PiggyWidgetHoverSoundIsEnabled;

        public UserInterfaceWidgetsConfiguration(bool piggyWidgetHoverSoundIsEnabled)
        {
            PiggyWidgetHoverSoundIsEnabled = piggyWidgetHoverSoundIsEnabled;
        }
    }

    internal class UserInterfaceWidgetsController : ControllerBase
    {
        private readonly UserInterfaceWidgetsConfiguration _configuration;
        private readonly IUserInterfaceViewFactory _viewFactory;
        private readonly IUserInterfaceLayoutManager _layoutManager;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IPiggyService _piggyService;

        /// <summary>
        /// Null until view creation completes, and set back to null on stop. OnStop uses this to
        /// tell whether a view was added.
        /// </summary>
        private IUserInterfaceWidgetsView _view;

        public UserInterfaceWidgetsController(UserInterfaceWidgetsConfiguration configuration,
                                                      IUserInterfaceViewFactory viewFactory,
                                                    IUserInterfaceLayoutManager layoutManager,
                                                    ICreateControllerCommand createControllerCommand,
                                                     IPiggyService piggyService)
        {
            _configuration = configuration;
            _viewFactory = viewFactory;
            _layoutManager = layoutManager;
            _createControllerCommand = createControllerCommand;
            _piggyService = piggyService;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // The token is captured before the await. The check afterwards then tests the token
            // belonging to this start, not whatever StopToken returns later.
            var stopToken = StopToken;
            var result = await _viewFactory.CreateWidgetsAsync(stopToken);

            // If creation was cancelled, or the controller stopped while waiting, any view that
            // did get built is disposed. Nothing is attached, so _view stays null.
            if (result.IsCancelled || stopToken.IsCancellationRequested)
            {
                result.DisposeIfCompleted();

                return;
            }

            _view = result.Result;
            // Arranged before child controllers are created, so they work against a view already
            // placed by the layout manager.
            _layoutManager.Arrange(_view);

            // Each widget controller gets its component from the view and shares the layout
            // manager's view context, through the helper below.
            CreateAndAddWidgetController<UserProfileWidgetController, IUserProfileWidgetComponent>(_view.UserProfileWidget);
            CreateAndAddWidgetController<CreditsBalanceWidgetController, ICreditsBalanceWidgetComponent>(_view.CreditsBalanceWidget);
            CreateAndAddWidgetController<CoinsBalanceWidgetController, ICoinsBalanceWidgetComponent>(_view.CoinsBalanceWidget);
            CreateAndAddWidgetController<PowerUpsBalanceWidgetController, IPowerUpsBalanceWidgetComponent>(_view.PowerUpsBalanceWidget);
            CreateAndAddWidgetController<BoostsBalanceWidgetController, IBoostsBalanceWidgetComponent>(_view.BootsBalanceWidget);
            CreateAndAddWidgetController<OptionsWidgetController, IMenuWidgetComponent>(_view.OptionsWidget);
            CreateAndAddWidgetController<DailyBonusWidgetController, IDailyBonusWidgetComponent>(_view.DailyBonusWidget);
            CreateAndAddWidgetController<GiftCenterWidgetController, IGiftCenterWidgetComponent>(_view.GiftCenterWidget);
            CreateAndAddWidgetController<FriendsWidgetController, IFriendsWidgetComponent>(_view.FriendsWidget);
            CreateAndAddWidgetController<TeamsWidgetController, ITeamsWidgetComponent>(_view.TeamsWidget);
            CreateAndAddWidgetController<QuestsWidgetController, IQuestsWidgetComponent>(_view.QuestsWidget);
            CreateAndAddWidgetController<MetaEventsLobbyWidgetController, ILobbyWidgetLayoutComponent>(_view.MetaEventWidget);
            CreateAndAddWidgetController<MetaFeatureLobbyWidgetController, ILobbyWidgetLayoutComponent>(_view.MetaFeatureLayoutComponent);

            // The piggy widget goes into the popup view context and renders into the view's piggy
            // placeholder. It receives the hover-sound flag as its argument.
            if (_piggyService.IsConfigEnabled)
            {
                _createControllerCommand.CreateAndAddController<FaceliftPiggyWidgetController, bool>(this, _configuration.PiggyWidgetHoverSoundIsEnabled, viewContext: _layoutManager.PopupViewContext, contentContainer: _view.PiggyPlaceholder);
            }

            // The view joins the canvas only after every child controller has been created.
            Canvas.AddChild(_view);
        }

        protected override void OnStop()
        {
            // This is null when the start was cancelled or the view was never set.
            if (_view is null)
            {
                return;
            }

            Canvas.RemoveChild(_view);
            _view = null;
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Creates a widget controller parented to this controller, passing the widget's component
        /// and the layout manager's view context.
        /// </summary>
        private void CreateAndAddWidgetController<TController, TComponent>(TComponent component)
        where TController : ControllerBase
        {
            _createControllerCommand.CreateAndAddController<TController, TComponent>(this, component, viewContext: _layoutManager.ViewContext);
        }
    }
}
