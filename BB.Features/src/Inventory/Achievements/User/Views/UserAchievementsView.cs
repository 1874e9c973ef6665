/*
 * Wraps the scene object that holds the scrollable list of user achievements and hands its
 * container and scroll bar to AchievementsViewBase. The constructor passes a
 * UserAchievementBinding built from the UI factory to the base. The coming-soon overrides switch a
 * banner's state machine and hide or show the scroll bar parts together.
 */
namespace BB.Features.Inventory.Achievements.User.Views
{
    using Monosyne.Scene.V3;
    using Monosyne.Components;
    using System.Threading.Tasks;
    using BB.Features.Inventory.Achievements.Views;
    using BB.Features.Infra;
    using BB.Assets;
    using PackageAttributes;
    using Monosyne.Content;
    using Monosyne.Fsm;
    using Monosyne.Scene.V3.Widgets;

    [SceneResourceAttribute("builtin/features/inventory/inventory", "achievements_container.object")]
    public class UserAchievementsView:
        AchievementsViewBase,
        IUserAchievementsView
    {
        /// <summary>
        /// This is the main innerNode created from the Monosyne scene.
        /// It contains all other inner
        /// </summary>
        public UserAchievementsView(ContainerNode rootNode,
                                          IHierarchicContentManager contentManager,  IUiFactory uiFactory): base(rootNode, contentManager, new UserAchievementBinding(uiFactory))
        {
            
        }

        /// <summary>
        /// The list container sits inside "cut_cont" and not directly under the root.
        /// </summary>
        protected override ContainerNode AchievementsPlaceholder => 
            _achievements_cont;

        protected override SpriteContentScrollBarNode ScrollBar => 
            this._scroll_bar;

        /// <summary>
        /// The banner's "show" event is paired with hiding the slider background and scroll bar
        /// container, so no scroll controls appear over the coming-soon message.
        /// </summary>
        public override void ShowCoomingSoon()
        {
            this.Coming_soon_Show();
            this._slider_bg.Visible = false;
            this._scroll_bar_container.Visible = false;
        }

        /// <summary>
        /// This reverses ShowCoomingSoon: the banner returns to its "defaut" state and both scroll
        /// parts become visible again.
        /// </summary>
        public override void HideCoomingSoon()
        {
            this.Coming_soon_Defaut();
            this._slider_bg.Visible = true;
            this._scroll_bar_container.Visible = true;
        }

        /// <summary>
        /// "defaut" must match the event name defined in the scene exactly as written.
        /// </summary>
        private void Coming_soon_Defaut ()
        {
            this._coming_soon.StateMachine.SendEvent("defaut");    
        }

        private Task Coming_soon_Defaut_Async ()
        {
            return this.SendEventAsync (this._coming_soon, "defaut");
        }

        private void Coming_soon_Show ()
        {
            this._coming_soon.StateMachine.SendEvent("show");    
        }

        private Task Coming_soon_Show_Async ()
        {
            return this.SendEventAsync (this._coming_soon, "show");
        }
        private ControlNode _cut_cont;
        private ControlNode _slider_bg;
        private ControlNode _scroll_bar_container;
        private ControlNode _coming_soon;
        private ControlNode _achievements_cont;
        private SpriteScrollBarNode _scroll_bar;

        /// <summary>
        /// _cut_cont and _scroll_bar_container are resolved before the children searched inside
        /// them, and base initialization runs after every field is set.
        /// </summary>
        protected override void InitializeComponents()
        {
            this._cut_cont = this._rootNode.FindById<ControlNode>("cut_cont");
            this._slider_bg = this._rootNode.FindById<ControlNode>("slider_bg");
            this._scroll_bar_container = this._rootNode.FindById<ControlNode>("scroll_bar_container");
            this._coming_soon = this._rootNode.FindById<ControlNode>("coming_soon");
            this._achievements_cont = this._cut_cont.FindById<ControlNode>("achievements_cont");
            this._scroll_bar = this._scroll_bar_container.FindById<SpriteScrollBarNode>("scroll_bar");
            
            base.InitializeComponents();
        }
    }
}
