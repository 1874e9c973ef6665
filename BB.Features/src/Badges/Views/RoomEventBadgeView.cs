/*
 * Shows a room event badge with a text and a rotating event icon, built on RoomEventBadgeViewBase,
 * which keeps the icon list and the timer. Setting DataModel writes the badge text and starts
 * loading icons; the base calls SetIcon to display an icon and ShowNextIcon on each rotation, and
 * this class turns those calls into state machine events on its text and icon nodes.
 */
using BB.Features.CityEvents.Icons;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using DynamicConfig;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using PackageAttributes;
using System.Threading.Tasks;

namespace BB.Features.Badges.Views
{
    [SceneResource("builtin/features/badges/event", "badge_event.object")]
    public class RoomEventBadgeView : RoomEventBadgeViewBase,
        IRoomEventBadgeView
    {
        private EventBadgeModel _dataModel;
        private ControlNode _text_states, _icon_states;
        private MultilineBitmapTextNode _badge_text;
        private RenderStatesNode _icon_ph;

        /// <summary>
        /// The maximum number of event icons is read from the dynamic config key
        /// city_events:max_show_events each time a badge is built.
        /// </summary>
        public RoomEventBadgeView(ContainerNode rootNode,
                                  IHierarchicContentManager contentManager,
                                  IDynamicConfig dynamicConfig,
                                  ICityEventIconFactory cityEventIconFactory) : 
            base(dynamicConfig.Get<int>("city_events:max_show_events"), rootNode, contentManager, cityEventIconFactory)
        {
            
        }

        /// <summary>
        /// Every assignment refills the badge, even with the same model; the getter returns the
        /// last assigned model.
        /// </summary>
        public EventBadgeModel DataModel
        {
            get => _dataModel;
            set
            {
                _dataModel = value;
                FillBadge(_dataModel);
            }
        }

        /// <summary>
        /// async void, so the DataModel setter returns before the icons are loaded; a model whose
        /// Events is null makes the fill fail when the base reads its Length.
        /// </summary>
        private async void FillBadge(EventBadgeModel model)
        {
            _badge_text.SetText(model.BadgeText);
            await FillEventIconsAsync(model.Events);
        }

        /// <summary>
        /// The icon is swapped only after the hide animation finishes, so the change happens while
        /// it is hidden; the text animation is started without waiting.
        /// </summary>
        protected override async void ShowNextIcon()
        {
            Text_states_Anim();
            await Icon_states_Hide_Async();
            SetNextIcon();
            Icon_states_Show();
        }

        /// <summary>
        /// The placeholder holds one icon at a time; the nodes themselves stay in the base class
        /// list, which disposes them when it clears.
        /// </summary>
        protected override void SetIcon(AbstractNode node)
        {
            _icon_ph.RemoveAllChildren();

            node.Scale(_icon_ph);
            _icon_ph.AddChild(node);
        }

        #region FSM
        private void Text_states_Static()
        {
            _text_states.StateMachine
                .SendEvent("static");
        }

        private Task Text_states_Static_Async()
        {
            return _text_states.SendEventAsync("static");
        }

        private void Text_states_Anim()
        {
            _text_states.StateMachine
                .SendEvent("anim");
        }

        private Task Text_states_Anim_Async()
        {
            return _text_states.SendEventAsync("anim");
        }

        private void Icon_states_Static()
        {
            _icon_states.StateMachine
                .SendEvent("static");
        }

        private Task Icon_states_Static_Async()
        {
            return _icon_states.SendEventAsync("static");
        }

        private void Icon_states_Hide()
        {
            _icon_states.StateMachine
                .SendEvent("hide");
        }

        private Task Icon_states_Hide_Async()
        {
            return _icon_states.SendEventAsync("hide");
        }

        private void Icon_states_Show()
        {
            _icon_states.StateMachine
                .SendEvent("show");
        }

        private Task Icon_states_Show_Async()
        {
            return _icon_states.SendEventAsync("show");
        }
        #endregion

        /// <summary>
        /// The badge text and icon placeholder are looked up inside their state nodes, so the state
        /// nodes are found first.
        /// </summary>
        protected override void InitializeComponents()
        {
            _text_states = _rootNode.FindById<ControlNode>("text_states");
            _icon_states = _rootNode.FindById<ControlNode>("icon_states");
            _badge_text = _text_states.FindById<MultilineBitmapTextNode>("badge_text");
            _icon_ph = _icon_states.FindById<RenderStatesNode>("icon_ph");

            base.InitializeComponents();
        }
    }
}
