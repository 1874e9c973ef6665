/*
 * A paged grid view for avatar frames. It sizes the frames container to four columns by two rows
 * and binds it to a table node whose cells come from a pool of reusable frame templates. It maps
 * the paging base class's show and hide requests for previous and next onto the left and right
 * arrow controls. Arrow clicks go to the base paging handlers, and each scroll start plays the
 * shared scroll sound.
 */
namespace BB.Features.Inventory.AvatarFrames.Views
{
    using BB.Assets;
    using BB.Features.Assets.Common;
    using BB.Features.Infra;
    using BB.UI.ModelView;
    using Core.Utils;
    using Monosyne;
    using Monosyne.Content;
    using Monosyne.MVC;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using Monosyne.Utils;
    using PackageAttributes;

    [SceneResource("builtin/features/inventory/inventory", "avatar_frames.object")]
    public class AvatarFramesTabView : PaginalViewBase, IAvatarFramesTabView
    {
        private readonly ICommonSounds _commonSounds;
        private ControlNode _button_right;
        private ControlNode _button_left;
        private ControlNode _cut_cont;
        private ControlNode _frames_cont;
        private ControlNode _frame_cont;
        private ButtonNode _button_right_button;
        private ButtonNode _button_left_button;

        public AvatarFramesTabView(ContainerNode rootNode, IHierarchicContentManager contentManager, ScreenSettings screenSettings, IUiFactory uiFactory, ICommonSounds commonSounds)
            : base(rootNode, contentManager, screenSettings)
        {
            _commonSounds = commonSounds;

            // The left arrow pages back and the right arrow pages forward, both through the base
            // class handlers.
            _button_left_button.Clicked += PreviousButtonOnClicked;
            _button_right_button.Clicked += NextButtonOnClicked;

            var pooledScrollItemCache = new PooledScrollItemCache();
            // Cells come from a pool that creates AvatarFrameTemplateView instances through the UI
            // factory, so paging reuses cells instead of building new ones.
            pooledScrollItemCache.RegisterPool<AvatarFrameTemplateView>(new ObjectPool<IScrollItem>(() => uiFactory.Create<AvatarFrameTemplateView>(true), 16));
            // Resizes the container to hold 4 columns by 2 rows of cells, matching
            // AvatarFrameViewModel's row and column constants.
            _frames_cont.BoundingRect = CalculatePlaceholderSize(_frames_cont.BoundingRect, 4, 2);

            // Row height and column width split the resized container evenly. For example, a
            // container 400 high and 800 wide gives cells of 200 by 200.
            InitializeTableNode(_frames_cont, new AvatarFrameBinding(pooledScrollItemCache), ResizeMode.None, ResizeMode.None, _frames_cont.BoundingRect.Height / 2, _frames_cont.BoundingRect.Width / 4);
        }

        /// <summary>
        /// The size of a single frame's container, not of the whole grid.
        /// </summary>
        public Size FrameSize => _frame_cont.BoundingRect.Size();

        /// <summary>
        /// The paging base calls these four overrides to toggle the arrows, and each one sends a
        /// show or hide event to the outer arrow control.
        /// </summary>
        protected override void ShowPreviousButton()
        {
            Button_left_Show();
        }

        protected override void HidePreviousButton()
        {
            Button_left_Hide();
        }

        protected override void ShowNextButton()
        {
            Button_right_Show();
        }

        protected override void HideNextButton()
        {
            Button_right_Hide();
        }

        /// <summary>
        /// Plays the shared scroll sound each time the paged table starts scrolling.
        /// </summary>
        protected override void OnScrollStarted()
        {
            _commonSounds.PlayScrollSound();
        }

        /// <summary>
        /// Both arrow buttons share the id "button" under different parents, so each lookup has to
        /// start from its own arrow node.
        /// </summary>
        protected override void InitializeComponents()
        {
            _button_right = _rootNode.FindById<ControlNode>("button_right");
            _button_left = _rootNode.FindById<ControlNode>("button_left");
            _cut_cont = _rootNode.FindById<ControlNode>("cut_cont");
            _frames_cont = _cut_cont.FindById<ControlNode>("frames_cont");
            _frame_cont = _cut_cont.FindById<ControlNode>("frame_cont");
            _button_right_button = _button_right.FindById<ButtonNode>("button");
            _button_left_button = _button_left.FindById<ButtonNode>("button");
            base.InitializeComponents();
        }

        private void Button_right_Show()
        {
            _button_right.StateMachine.SendEvent("show");
        }

        /// <summary>
        /// The async variants return the task from SendEventAsync for callers that need to wait for
        /// the state change.
        /// </summary>
        private System.Threading.Tasks.Task Button_right_Show_Async()
        {
            return SendEventAsync(_button_right, "show");
        }

        private void Button_right_Hide()
        {
            _button_right.StateMachine.SendEvent("hide");
        }

        private System.Threading.Tasks.Task Button_right_Hide_Async()
        {
            return SendEventAsync(_button_right, "hide");
        }

        /// <summary>
        /// The up events target the inner buttons, while show and hide go to the outer arrow
        /// controls.
        /// </summary>
        private void Button_right_button_Up()
        {
            _button_right_button.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Button_right_button_Up_Async()
        {
            return SendEventAsync(_button_right_button, "up");
        }

        private void Button_left_Hide()
        {
            _button_left.StateMachine.SendEvent("hide");
        }

        private System.Threading.Tasks.Task Button_left_Hide_Async()
        {
            return SendEventAsync(_button_left, "hide");
        }

        private void Button_left_Show()
        {
            _button_left.StateMachine.SendEvent("show");
        }

        private System.Threading.Tasks.Task Button_left_Show_Async()
        {
            return SendEventAsync(_button_left, "show");
        }

        private void Button_left_button_Up()
        {
            _button_left_button.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Button_left_button_Up_Async()
        {
            return SendEventAsync(_button_left_button, "up");
        }
    }
}
