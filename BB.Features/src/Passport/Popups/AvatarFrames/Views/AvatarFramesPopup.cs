/*
 * Popup view for the avatar frame picker. It shows frame entries in a paged table of 4 columns by
 * 2 rows, and the left and right arrow buttons step between pages. The constructor wires the close
 * and arrow buttons, creates a pooled cache of template views, and sizes the table area and its
 * cells. InitializeComponents looks up every node this class uses by id in the loaded scene. Page
 * changes toggle the arrow containers through "show" and "hide" state machine events, and
 * scrolling plays a sound.
 */
using System.Threading.Tasks;
using BB.Features.Assets.Common;
using BB.Features.Passport.Common;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using PackageAttributes;
using BB.Assets;
using Monosyne.Fsm;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Passport.Popups.AvatarFrames.Views
{
    [SceneResource("external/features/passport/popups/frames", "avatar_frames.object")]
    public class AvatarFramesPopup : PaginalPopupBase<Unit>, IAvatarFramesPopup
    {
        private readonly ICommonSounds _commonSounds;
        private ButtonNode _close_button;
        private RenderStatesNode _tab_placeholder;
        private ControlNode _button_right;
        private ControlNode _button_left;
        private ControlNode _cut_cont;
        private ControlNode _loading_placeholder;
        private ControlNode _frames_cont;
        private ControlNode _frame_cont;
        private ButtonNode _button_right_button;
        private ButtonNode _button_left_button;

        public AvatarFramesPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, ScreenSettings screenSettings, IUiFactory uiFactory,
            ICommonSounds commonSounds) : base(rootNode, contentManager, screenSettings)
        {
            // The constructor uses node fields such as _close_button, which InitializeComponents
            // fills by id lookup.
            HandleCloseButton(_close_button);
            _commonSounds = commonSounds;

            _button_left_button.Clicked += PreviousButtonOnClicked;
            _button_right_button.Clicked += NextButtonOnClicked;

            PooledScrollItemCache scrollItemCache = new PooledScrollItemCache();
            // Up to 16 template views are pooled and reused as cells scroll. New ones are created
            // through the UI factory when the pool needs them.
            scrollItemCache.RegisterPool<AvatarFrameTemplateView>(new Core.Utils.ObjectPool<IScrollItem>(() => uiFactory.Create<AvatarFrameTemplateView>(true), 16));
            // The container is resized to suit a grid of 4 columns by 2 rows before the table is
            // created.
            _frames_cont.BoundingRect = CalculatePlaceholderSize(_frames_cont.BoundingRect, 4, 2);
            // Cell size is derived from the resized container. For example, an 800 by 400
            // container gives cells 200 wide and 200 high: 800 / 4 columns and 400 / 2 rows. Both
            // axes use ResizeMode.LimitMax.
            InitializeTableNode(_frames_cont, new AvatarFrameBinding(scrollItemCache), ResizeMode.LimitMax, ResizeMode.LimitMax, _frames_cont.BoundingRect.Height / 2, _frames_cont.BoundingRect.Width / 4);
        }

        /// <summary>
        /// Size of the single-frame container in the scene. Callers can use it to size frame views.
        /// </summary>
        public Size FrameSize => _frame_cont.BoundingRect.Size();

        /// <summary>
        /// The base class reports whether a previous page exists. The left arrow container is shown
        /// or hidden to match.
        /// </summary>
        protected override void UpdatePreviousButtonVisibility(bool isEnabled)
        {
            if (isEnabled)
                Button_left_Show();
            else
                Button_left_Hide();
        }

        /// <summary>
        /// Mirrors UpdatePreviousButtonVisibility for the right arrow container and the next page.
        /// </summary>
        protected override void UpdateNextButtonVisibility(bool isEnabled)
        {
            if (isEnabled)
                Button_right_Show();
            else
                Button_right_Hide();
        }

        protected override void OnScrollStarted()
        {
            _commonSounds.PlayScrollSound();
        }

        /// <summary>
        /// Each of these helpers sends one named event to a node's state machine. The _Async
        /// variants return the task from SendEventAsync so callers can await the transition.
        /// </summary>
        private void Close_button_Up()
        {
            BaseStateExtension.SendEvent(_close_button.StateMachine, "up");
        }

        private Task Close_button_Up_Async()
        {
            return SendEventAsync(_close_button, "up");
        }

        private void Button_right_Show()
        {
            BaseStateExtension.SendEvent(_button_right.StateMachine, "show");
        }

        private Task Button_right_Show_Async()
        {
            return SendEventAsync(_button_right, "show");
        }

        private void Button_right_Hide()
        {
            BaseStateExtension.SendEvent(_button_right.StateMachine, "hide");
        }

        private Task Button_right_Hide_Async()
        {
            return SendEventAsync(_button_right, "hide");
        }

        private void Button_right_button_Up()
        {
            BaseStateExtension.SendEvent(_button_right_button.StateMachine, "up");
        }

        private Task Button_right_button_Up_Async()
        {
            return SendEventAsync(_button_right_button, "up");
        }

        private void Button_left_Hide()
        {
            BaseStateExtension.SendEvent(_button_left.StateMachine, "hide");
        }

        private Task Button_left_Hide_Async()
        {
            return SendEventAsync(_button_left, "hide");
        }

        private void Button_left_Show()
        {
            BaseStateExtension.SendEvent(_button_left.StateMachine, "show");
        }

        private Task Button_left_Show_Async()
        {
            return SendEventAsync(_button_left, "show");
        }

        private void Button_left_button_Up()
        {
            BaseStateExtension.SendEvent(_button_left_button.StateMachine, "up");
        }

        private Task Button_left_button_Up_Async()
        {
            return SendEventAsync(_button_left_button, "up");
        }

        /// <summary>
        /// Both arrow containers hold a child with the same id "button", so each lookup is scoped
        /// to its own container. The frame containers are looked up inside cut_cont. The base
        /// lookup runs after these.
        /// </summary>
        protected override void InitializeComponents()
        {
            _close_button = _rootNode.FindById<ButtonNode>("close_button");
            _tab_placeholder = _rootNode.FindById<RenderStatesNode>("tab_placeholder");
            _button_right = _rootNode.FindById<ControlNode>("button_right");
            _button_left = _rootNode.FindById<ControlNode>("button_left");
            _cut_cont = _rootNode.FindById<ControlNode>("cut_cont");
            _loading_placeholder = _rootNode.FindById<ControlNode>("loading_placeholder");
            _frames_cont = _cut_cont.FindById<ControlNode>("frames_cont");
            _frame_cont = _cut_cont.FindById<ControlNode>("frame_cont");
            _button_right_button = _button_right.FindById<ButtonNode>("button");
            _button_left_button = _button_left.FindById<ButtonNode>("button");
            base.InitializeComponents();
        }
    }
}
