/*
 * Binds to the requirements scene resource and shows why a bingo mode is locked. SetUnlockPanel
 * maps an availability status to a named event on the requirements state machine. For city-based
 * locks it also points a remote-resource city title at the city's path, and for level-based locks
 * it writes the minimum level. The constructor creates that city-title node once, sizes it to the
 * city_logo_ph placeholder, and adds it as a child, so later calls only change its Path. Each
 * private helper pair sends one event, either at once or as an awaitable task.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Bingo.RoomBasis.Bff.Common.Models;
using BB.Features.MapMilestones;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using BB.Features.Inventory.CityTitle.Views;
using PackageAttributes;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views
{
    [SceneResource("builtin/bingo/bff", "requirements.object")]
    internal class UnlockPanelView : UiControl, IUnlockPanelView
    {
        private readonly RemoteResourceNode<ICityTitleView> _cityNode;
        private readonly IMapMilestoneResourcesPathResolver _resourcePathResolver;

        private ControlNode _requirements;
        private ContainerNode _city_logo_ph;
        private SpriteNode _xp_icon;
        private BitmapTextNode _level_txt;

        public UnlockPanelView(ContainerNode rootNode, 
            IHierarchicContentManager contentManager, 
            IRemoteResourceLoader loader, 
            IMapMilestoneResourcesPathResolver resourcePathResolver) : base(rootNode, contentManager)
        {
            _resourcePathResolver = resourcePathResolver;

            // The node copies the placeholder's bounding rect when it is built, and ScaleToInner
            // fits the loaded title inside that area. _city_logo_ph must already have been found
            // by InitializeComponents.
            _cityNode = new RemoteResourceNode<ICityTitleView>(Game, loader, true)
            {
                BoundingRect = _city_logo_ph.BoundingRect,
                StretchMode = Monosyne.Renderers.StretchMode.ScaleToInner
            };

            _city_logo_ph.AddChild(_cityNode);
        }

        public void SetUnlockPanel(AvailabilityModel model)
        {
            switch (model.Status)
            {
                // A status not listed here returns without sending an event, so the panel keeps
                // whatever state, city and level text it showed before.
                default:
                    return;
                case ModeAvailabilityStatus.Unlocked:
                    Requirements_HideRequirements();
                    break;
                case ModeAvailabilityStatus.ComingSoonLock:
                    Requirements_RequirementsCoomingSoon();
                    break;
                case ModeAvailabilityStatus.CityLock:
                    // The resolver turns UnlockAtCityId into a resource path, and the node is
                    // given that path before the state event makes the city area visible.
                    _cityNode.Path = _resourcePathResolver.GetBingoCityTitlePath(model.UnlockAtCityId);
                    Requirements_RequirementsUnlockCity();
                    break;
                case ModeAvailabilityStatus.CityLockAvailable:
                    _cityNode.Path = _resourcePathResolver.GetBingoCityTitlePath(model.UnlockAtCityId);
                    Requirements_RequirementsAvailableFrom();
                    break;
                case ModeAvailabilityStatus.UserLevelLock:
                    Requirements_RequirementsUnlockLevel();
                    // The level text is only written for statuses that include a level
                    // requirement, so the city-only cases leave the old number in place.
                    _level_txt.SetText(model.MinUserLevel.ToString());
                    break;
                case ModeAvailabilityStatus.CityAndUserLevelLock:
                    // This combined lock sets both the city path and the level text. For example,
                    // city 3 with MinUserLevel 20 sets the city-3 title path and shows "20".
                    _cityNode.Path = _resourcePathResolver.GetBingoCityTitlePath(model.UnlockAtCityId);
                    Requirements_RequirementsUnlockCityAndUserLevel();
                    _level_txt.SetText(model.MinUserLevel.ToString());
                    break;
            }
        }   

        /// <summary>
        /// Each helper sends one fixed event name. The state machine defined in the scene resource
        /// decides which parts of the requirements panel are shown.
        /// </summary>
        private void Requirements_HideRequirements()
        {
            _requirements.StateMachine.SendEvent("hide_requirements");
        }

        private Task Requirements_HideRequirements_Async()
        {
            return SendEventAsync(_requirements,"hide_requirements");
        }

        private void Requirements_RequirementsUnlockCity()
        {
            _requirements.StateMachine.SendEvent("requirements_unlock_city");
        }

        private Task Requirements_RequirementsUnlockCity_Async()
        {
            return SendEventAsync(_requirements,"requirements_unlock_city");
        }

        private void Requirements_RequirementsAvailableFrom()
        {
            _requirements.StateMachine.SendEvent("requirements_available_from");
        }

        private Task Requirements_RequirementsAvailableFrom_Async()
        {
            return SendEventAsync(_requirements,"requirements_available_from");
        }

        private void Requirements_RequirementsUnlockLevel()
        {
            _requirements.StateMachine.SendEvent("requirements_unlock_level");
        }

        private Task Requirements_RequirementsUnlockLevel_Async()
        {
            return SendEventAsync(_requirements,"requirements_unlock_level");
        }

        private void Requirements_RequirementsCoomingSoon()
        {
            _requirements.StateMachine.SendEvent("requirements_cooming_soon");
        }

        private Task Requirements_RequirementsCoomingSoon_Async()
        {
            return SendEventAsync(_requirements,"requirements_cooming_soon");
        }

        private void Requirements_RequirementsSeasonal()
        {
            _requirements.StateMachine.SendEvent("requirements_seasonal");
        }

        private Task Requirements_RequirementsSeasonal_Async()
        {
            return SendEventAsync(_requirements,"requirements_seasonal");
        }

        private void Requirements_RequirementsUnlockCityAndUserLevel()
        {
            _requirements.StateMachine.SendEvent("requirements_unlock_city_and_user_level");
        }

        private Task Requirements_RequirementsUnlockCityAndUserLevel_Async()
        {
            return SendEventAsync(_requirements,"requirements_unlock_city_and_user_level");
        }

        protected override void InitializeComponents()
        {
            _requirements = _rootNode.FindById<ControlNode>("requirements");
            // The remaining nodes are searched under _requirements, so it must be found first. If
            // it is not, every later lookup depends on what FindById returns for a missing node.
            _city_logo_ph = _requirements.FindById<ContainerNode>("city_logo_ph");
            _xp_icon = _requirements.FindById<SpriteNode>("xp_icon");
            _level_txt = _requirements.FindById<BitmapTextNode>("level_txt");
            base.InitializeComponents();
        }
    }
}
