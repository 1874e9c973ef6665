/*
 * Provides the scrollable container that lists a friend's achievements. It resolves its nodes from
 * achievements_container.object and hands the base a FriendAchievementBinding built from the UI
 * factory. It exposes the inner achievements node and the scroll bar to the base class, and it can
 * swap the scroll elements for a coming-soon state.
 */
using BB.Assets;
using BB.Features.Inventory.Achievements.Views;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Inventory.Achievements.Friend.Views
{
    [SceneResource("builtin/features/inventory/inventory", "achievements_container.object")]
    public class FriendAchievementsView
        : AchievementsViewBase, IFriendAchievementsView
    {
        private ControlNode _cut_cont;
        private ControlNode _slider_bg;
        private ControlNode _scroll_bar_container;
        private ControlNode _coming_soon;
        private ControlNode _achievements_cont;
        private SpriteScrollBarNode _scroll_bar;

        /// <summary>
        /// A new binding is created from uiFactory for each view and passed straight to the base
        /// constructor.
        /// </summary>
        public FriendAchievementsView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory)
            : base(rootNode, contentManager, new FriendAchievementBinding(uiFactory)) {}

        protected override ContainerNode AchievementsPlaceholder => _achievements_cont;

        /// <summary>
        /// The stored SpriteScrollBarNode is returned where the base expects a
        /// SpriteContentScrollBarNode.
        /// </summary>
        protected override SpriteContentScrollBarNode ScrollBar => _scroll_bar;

        /// <summary>
        /// Switches the coming_soon node to its "show" state and hides the slider background and
        /// the scroll bar container together.
        /// </summary>
        public override void ShowCoomingSoon()
        {
            Coming_soon_Show();

            _slider_bg.Visible = false;
            _scroll_bar_container.Visible = false;
        }

        /// <summary>
        /// Reverses ShowCoomingSoon: sends "defaut" to coming_soon and makes both scroll elements
        /// visible again.
        /// </summary>
        public override void HideCoomingSoon()
        {
            Coming_soon_Defaut();

            _slider_bg.Visible = true;
            _scroll_bar_container.Visible = true;
        }


        private void Coming_soon_Defaut() { _coming_soon.StateMachine.SendEvent("defaut"); }

        private System.Threading.Tasks.Task Coming_soon_Defaut_Async() { return SendEventAsync(_coming_soon, "defaut"); }

        private void Coming_soon_Show() { _coming_soon.StateMachine.SendEvent("show"); }

        private System.Threading.Tasks.Task Coming_soon_Show_Async() { return SendEventAsync(_coming_soon, "show"); }

        /// <summary>
        /// cut_cont and scroll_bar_container are found first, because achievements_cont and
        /// scroll_bar are searched only inside them.
        /// </summary>
        protected override void InitializeComponents()
        {
            _cut_cont = _rootNode.FindById<ControlNode>("cut_cont");
            _slider_bg = _rootNode.FindById<ControlNode>("slider_bg");
            _scroll_bar_container = _rootNode.FindById<ControlNode>("scroll_bar_container");
            _coming_soon = _rootNode.FindById<ControlNode>("coming_soon");
            _achievements_cont = _cut_cont.FindById<ControlNode>("achievements_cont");
            _scroll_bar = _scroll_bar_container.FindById<SpriteScrollBarNode>("scroll_bar");
            base.InitializeComponents();
        }
    }
}
