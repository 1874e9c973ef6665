/*
 * Provides a map variant of the side panel controller whose navigation stack registration and
 * unregistration do nothing. It also holds the Parameters type, which records whether the panel is
 * used in a game and for which city: Default marks the out-of-game case, and the public
 * constructor marks the in-game case with a city id.
 */
namespace BB.App.Panels.Side
{
    using BB.App.Panels.Side.Menu;
    using BB.Assets;
    using BB.Commands;
    using BB.Controllers;
    using BB.Features.VipChat.Infrastructure;

    public class MapSidePanelController : SidePanelController
    {
        public MapSidePanelController(IControllerFactory controllerFactory,
            NavigationStack navigationStack,
            Parameters parameters,
            IMenuPanelPathResolver pathResolver,
            IUiFactory createResourceCommand,
            ICreateControllerCommand createControllerCommand,
            IVipChatStateProvider vipChatStateProvider)
            : base(controllerFactory, navigationStack, parameters, pathResolver, createResourceCommand, createControllerCommand, vipChatStateProvider)
        {
        }

        /// <summary>
        /// Left empty, so this panel never registers itself in, or removes itself from, the
        /// NavigationStack passed to the base class.
        /// </summary>
        protected override void RegisterInStack()
        {
        }

        protected override void UnregisterInStack()
        {
        }
    }

    public class Parameters
    {
        public static readonly Parameters Default = new Parameters();

        public readonly bool IsInGame;
        public readonly int CityId;

        /// <summary>
        /// Reachable only through Default; CityId keeps the field's default value.
        /// </summary>
        private Parameters()
        {
            this.IsInGame = false;
        }

        public Parameters(int cityId)
        {
            this.CityId = cityId;
            IsInGame = true;
        }
    }
}
