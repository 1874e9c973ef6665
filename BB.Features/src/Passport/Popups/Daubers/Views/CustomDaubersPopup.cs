/*
 * A paged popup that lists daubers in a table of four columns by two rows and offers ten colour
 * buttons. The constructor wires the close, previous/next and colour buttons. It then builds a
 * pooled cache of CustomDauberTemplateView cells, sizes the table to the grid, and adds a
 * remote-resource node that previews the current dauber. Colour clicks are only reported through
 * ColorChanged. The preview changes only through SetActiveDauberView and
 * ChangeActiveDauberViewColor, which the popup never calls itself. ShowOverlay covers the popup
 * with a spinner and a shadow for a purchase and returns a handle whose disposal removes both;
 * meanwhile touches landing on the shadow are swallowed.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Assets.Download;
using BB.Controllers;
using BB.Features.Assets.Common;
using BB.Features.Infra;
using BB.Features.Passport.Common;
using BB.Features.Passport.Elements.Daubers;
using BB.Features.Passport.Popups.Daubers.Models;
using BB.Features.Resources.Remote;
using BB.UI.ModelView;
using Core.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Fsm;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;

namespace BB.Features.Passport.Popups.Daubers.Views
{
    [SceneResource("external/features/passport/popups/daubers", "daubers_content.object")]
    public class CustomDaubersPopup : PaginalPopupBase<Unit>, ICustomDaubersPopup
    {
        /// <summary>
        /// Starting with an empty handler lets the button lambdas raise the event without a null
        /// check when nothing has subscribed.
        /// </summary>
        public event Action<Color> ColorChanged = a => { };

        /// <summary>
        /// Caption shown with the spinner that ShowOverlay places on the loading placeholder.
        /// </summary>
        private const string PurchasingDauber = "Purchasing Dauber...";
        
        private readonly IOverlayFactory _overlayFactory;
        private readonly ICommonSounds _commonSounds;
        /// <summary>
        /// Preview of the active dauber, placed under _placeholder_dauber_current;
        /// SetActiveDauberView changes what it loads.
        /// </summary>
        private readonly RemoteResourceNode<RemoteResourceContentView> _remoteResourceNode;

        private ControlNode _button_right;
        private ControlNode _button_left;
        private ControlNode _placeholder_dauber_current;
        private ControlNode _daubers_cont;
        private ControlNode _dauber_cont;
        private ButtonNode _but_1;
        private ButtonNode _but_0;
        private ButtonNode _but_3;
        private ButtonNode _but_2;
        private ButtonNode _but_5;
        private ButtonNode _but_4;
        private ButtonNode _but_7;
        private ButtonNode _but_6;
        private ButtonNode _but_9;
        private ButtonNode _but_8;
        private ControlNode _shadow;
        private ControlNode _loading_placeholder;
        private ButtonNode _close_button;
        private WidgetNode _touch_container;
        private ButtonNode _button_right_button;
        private ButtonNode _button_left_button;
        private SoundNode _but_1_mc_sfxDaubColorChangeSound;
        private SoundNode _but_0_mc_sfxDaubColorChangeSound;
        private SoundNode _but_3_mc_sfxDaubColorChangeSound;
        private SoundNode _but_2_mc_sfxDaubColorChangeSound;
        private SoundNode _but_5_mc_sfxDaubColorChangeSound;
        private SoundNode _but_4_mc_sfxDaubColorChangeSound;
        private SoundNode _but_7_mc_sfxDaubColorChangeSound;
        private SoundNode _but_6_mc_sfxDaubColorChangeSound;
        private SoundNode _but_9_mc_sfxDaubColorChangeSound;
        private SoundNode _but_8_mc_sfxDaubColorChangeSound;

        /// <summary>
        /// The fields used here are already resolved, so InitializeComponents has run during base
        /// construction.
        /// </summary>
        public CustomDaubersPopup(ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory,
            ScreenSettings screenSettings,
            IOverlayFactory overlayFactory,
            ICommonSounds commonSounds,
            IRemoteResourceLoader remoteResourceLoader) : base(rootNode,contentManager,screenSettings)
        {
            HandleCloseButton(_close_button);

            _overlayFactory = overlayFactory;
            _commonSounds = commonSounds;
            
            // The paging handlers come from the base class; this popup only supplies the arrow
            // buttons and their show/hide states.
            _button_left_button.Clicked += PreviousButtonOnClicked;
            _button_right_button.Clicked += NextButtonOnClicked;
            // Touch events are handled on the shadow's container, which ShowOverlay brings up
            // during a purchase.
            _touch_container.EventOccured += HandleTouches;

           // The index-to-colour mapping lives only here; each button raises ColorChanged with its
           // fixed DauberColors value and changes nothing else.
           _but_0.Clicked += ()=> ColorChanged(DauberColors.Red);
           _but_1.Clicked += ()=> ColorChanged(DauberColors.Black);
           _but_2.Clicked += ()=> ColorChanged(DauberColors.Purple);
           _but_3.Clicked += ()=> ColorChanged(DauberColors.Plum);
           _but_4.Clicked += ()=> ColorChanged(DauberColors.Lime);
           _but_5.Clicked += ()=> ColorChanged(DauberColors.Green);
           _but_6.Clicked += ()=> ColorChanged(DauberColors.Blue);
           _but_7.Clicked += ()=> ColorChanged(DauberColors.Navy);
           _but_8.Clicked += ()=> ColorChanged(DauberColors.Orange);
           _but_9.Clicked += ()=> ColorChanged(DauberColors.Brown);


           // Cells are reused from a pool registered for CustomDauberTemplateView. Its factory
           // builds each cell through uiFactory, and 16 is passed as the pool's size argument.
           var pool = new PooledScrollItemCache();
           pool.RegisterPool<CustomDauberTemplateView>(new ObjectPool<IScrollItem>(
               () => uiFactory.Create<CustomDauberTemplateView>(true)
            ,16));

            // The container is first resized for a 4-by-2 grid, and the cell size is then taken
            // from the resized rect, so the order matters. For example, an 800 by 400 result gives
            // cells 200 wide (800 / 4) and 200 high (400 / 2).
            _daubers_cont.BoundingRect = CalculatePlaceholderSize(_daubers_cont.BoundingRect,4,2);
            InitializeTableNode(_daubers_cont, new CustomDauberBinding(pool), ResizeMode.CountPerElement, ResizeMode.CountPerElement,
                _daubers_cont.BoundingRect.Height / 2, _daubers_cont.BoundingRect.Width / 4);

            // Unlike the template cells, this node gets no explicit BoundingRect and is simply
            // added as a child of the current-dauber placeholder.
            _remoteResourceNode = new RemoteResourceNode<RemoteResourceContentView>(Game, remoteResourceLoader, true);
            _placeholder_dauber_current.AddChild(_remoteResourceNode);
        }

        /// <summary>
        /// Only touch events are accepted; any other event type reaching the container passes
        /// through unchanged.
        /// </summary>
        private static void HandleTouches(ContainerNode containerNode, Event e)
        {
            if (e is TouchEvent)
            {
                e.Accept();
            }
        }

        /// <summary>
        /// Only swaps the preview's resource path; the colour is set separately by
        /// ChangeActiveDauberViewColor.
        /// </summary>
        public void SetActiveDauberView(string path)
        {
            _remoteResourceNode.Path = path;
        }

        /// <summary>
        /// The colour goes on the placeholder's transform, not on the image node, so it applies to
        /// whatever the placeholder holds.
        /// </summary>
        public void ChangeActiveDauberViewColor(Color color)
        {
            _placeholder_dauber_current.TransformModel.Color = color;
        }

        /// <summary>
        /// The spinner is shown first, then the shadow. Disposing the returned handle undoes them
        /// in the same order: the spinner handle is disposed, then the shadow goes back to
        /// "default". Every call creates a new spinner and handle.
        /// </summary>
        public IDisposable ShowOverlay()
        {
            var overlay = _overlayFactory.ShowSpinner(_loading_placeholder, PurchasingDauber);
            Shadow_ShowShadow();
            return new DisposableSource(() =>
            {
                overlay.Dispose();
                Shadow_Default();
            });
        }
        

        /// <summary>
        /// The base class reports whether a previous page exists, and the arrow's container is sent
        /// "show" or "hide" to match.
        /// </summary>
        protected override void UpdatePreviousButtonVisibility(bool isEnabled)
        {
            if (isEnabled)
                Button_left_Show();
            else
                Button_left_Hide();
        }

        /// <summary>
        /// Same as the previous arrow, but for the next page and the right arrow container.
        /// </summary>
        protected override void UpdateNextButtonVisibility(bool isEnabled)
        {
            if (isEnabled)
                Button_right_Show();
            else
                Button_right_Hide();
        }

        /// <summary>
        /// Plays the shared scroll sound each time the base class reports that a page scroll has
        /// begun.
        /// </summary>
        protected override void OnScrollStarted()
        {
            _commonSounds.PlayScrollSound();
        }

        /// <summary>
        /// Each state has a pair of methods that send one event name to a node's state machine,
        /// either directly or through SendEventAsync, which returns a Task.
        /// </summary>
        private void Button_right_Show()
        {
            _button_right.StateMachine.SendEvent("show");
        }

        private Task Button_right_Show_Async()
        {
            return SendEventAsync(_button_right, "show");
        }

        private void Button_right_Hide()
        {
            _button_right.StateMachine.SendEvent("hide");
        }

        private Task Button_right_Hide_Async()
        {
            return SendEventAsync(_button_right, "hide");
        }

        private void Button_right_button_Up()
        {
            _button_right_button.StateMachine.SendEvent("up");
        }

        private Task Button_right_button_Up_Async()
        {
            return SendEventAsync(_button_right_button, "up");
        }

        private void Button_left_Hide()
        {
            _button_left.StateMachine.SendEvent("hide");
        }

        private Task Button_left_Hide_Async()
        {
            return SendEventAsync(_button_left, "hide");
        }

        private void Button_left_Show()
        {
            _button_left.StateMachine.SendEvent("show");
        }

        private Task Button_left_Show_Async()
        {
            return SendEventAsync(_button_left, "show");
        }

        private void Button_left_button_Up()
        {
            _button_left_button.StateMachine.SendEvent("up");
        }

        private Task Button_left_button_Up_Async()
        {
            return SendEventAsync(_button_left_button, "up");
        }

        private void But_1_Up()
        {
            _but_1.StateMachine.SendEvent("up");
        }

        private Task But_1_Up_Async()
        {
            return SendEventAsync(_but_1, "up");
        }

        private void But_0_Up()
        {
            _but_0.StateMachine.SendEvent("up");
        }

        private Task But_0_Up_Async()
        {
            return SendEventAsync(_but_0, "up");
        }

        private void But_3_Up()
        {
            _but_3.StateMachine.SendEvent("up");
        }

        private Task But_3_Up_Async()
        {
            return SendEventAsync(_but_3, "up");
        }

        private void But_2_Up()
        {
            _but_2.StateMachine.SendEvent("up");
        }

        private Task But_2_Up_Async()
        {
            return SendEventAsync(_but_2, "up");
        }

        private void But_5_Up()
        {
            _but_5.StateMachine.SendEvent("up");
        }

        private Task But_5_Up_Async()
        {
            return SendEventAsync(_but_5, "up");
        }

        private void But_4_Up()
        {
            _but_4.StateMachine.SendEvent("up");
        }

        private Task But_4_Up_Async()
        {
            return SendEventAsync(_but_4, "up");
        }

        private void But_7_Up()
        {
            _but_7.StateMachine.SendEvent("up");
        }

        private Task But_7_Up_Async()
        {
            return SendEventAsync(_but_7, "up");
        }

        private void But_6_Up()
        {
            _but_6.StateMachine.SendEvent("up");
        }

        private Task But_6_Up_Async()
        {
            return SendEventAsync(_but_6, "up");
        }

        private void But_9_Up()
        {
            _but_9.StateMachine.SendEvent("up");
        }

        private Task But_9_Up_Async()
        {
            return SendEventAsync(_but_9, "up");
        }

        private void But_8_Up()
        {
            _but_8.StateMachine.SendEvent("up");
        }

        private Task But_8_Up_Async()
        {
            return SendEventAsync(_but_8, "up");
        }

        /// <summary>
        /// "default" and "show_shadow" are the two shadow states that ShowOverlay switches between.
        /// </summary>
        private void Shadow_Default()
        {
            _shadow.StateMachine.SendEvent("default");
        }

        private Task Shadow_Default_Async()
        {
            return SendEventAsync(_shadow, "default");
        }

        private void Shadow_ShowShadow()
        {
            _shadow.StateMachine.SendEvent("show_shadow");
        }

        private Task Shadow_ShowShadow_Async()
        {
            return SendEventAsync(_shadow, "show_shadow");
        }

        private void Close_button_Up()
        {
            _close_button.StateMachine.SendEvent("up");
        }

        private Task Close_button_Up_Async()
        {
            return SendEventAsync(_close_button, "up");
        }

        /// <summary>
        /// The order of lookups matters: _shadow, _button_right and _button_left must be resolved
        /// before the nodes found beneath them. Both arrows contain a child with the id "button",
        /// and each button has a sound child with the same id, so these are resolved under their
        /// own parents.
        /// </summary>
        protected override void InitializeComponents()
        {
            _button_right = _rootNode.FindById<ControlNode>("button_right");
            _button_left = _rootNode.FindById<ControlNode>("button_left");
            _placeholder_dauber_current = _rootNode.FindById<ControlNode>("placeholder_dauber_current");
            _daubers_cont = _rootNode.FindById<ControlNode>("daubers_cont");
            _dauber_cont = _rootNode.FindById<ControlNode>("dauber_cont");
            _but_1 = _rootNode.FindById<ButtonNode>("but_1");
            _but_0 = _rootNode.FindById<ButtonNode>("but_0");
            _but_3 = _rootNode.FindById<ButtonNode>("but_3");
            _but_2 = _rootNode.FindById<ButtonNode>("but_2");
            _but_5 = _rootNode.FindById<ButtonNode>("but_5");
            _but_4 = _rootNode.FindById<ButtonNode>("but_4");
            _but_7 = _rootNode.FindById<ButtonNode>("but_7");
            _but_6 = _rootNode.FindById<ButtonNode>("but_6");
            _but_9 = _rootNode.FindById<ButtonNode>("but_9");
            _but_8 = _rootNode.FindById<ButtonNode>("but_8");
            _shadow = _rootNode.FindById<ControlNode>("shadow");
            _loading_placeholder = _rootNode.FindById<ControlNode>("loading_placeholder");
            _close_button = _rootNode.FindById<ButtonNode>("close_button");
            // The touch container is searched only inside the shadow, so HandleTouches only sees
            // touches on the shadow layer.
            _touch_container = _shadow.FindById<WidgetNode>("touch_container");
            _button_right_button = _button_right.FindById<ButtonNode>("button");
            _button_left_button = _button_left.FindById<ButtonNode>("button");
            _but_1_mc_sfxDaubColorChangeSound = _but_1.FindById<SoundNode>("mc_sfxDaubColorChangeSound");
            _but_0_mc_sfxDaubColorChangeSound = _but_0.FindById<SoundNode>("mc_sfxDaubColorChangeSound");
            _but_3_mc_sfxDaubColorChangeSound = _but_3.FindById<SoundNode>("mc_sfxDaubColorChangeSound");
            _but_2_mc_sfxDaubColorChangeSound = _but_2.FindById<SoundNode>("mc_sfxDaubColorChangeSound");
            _but_5_mc_sfxDaubColorChangeSound = _but_5.FindById<SoundNode>("mc_sfxDaubColorChangeSound");
            _but_4_mc_sfxDaubColorChangeSound = _but_4.FindById<SoundNode>("mc_sfxDaubColorChangeSound");
            _but_7_mc_sfxDaubColorChangeSound = _but_7.FindById<SoundNode>("mc_sfxDaubColorChangeSound");
            _but_6_mc_sfxDaubColorChangeSound = _but_6.FindById<SoundNode>("mc_sfxDaubColorChangeSound");
            _but_9_mc_sfxDaubColorChangeSound = _but_9.FindById<SoundNode>("mc_sfxDaubColorChangeSound");
            _but_8_mc_sfxDaubColorChangeSound = _but_8.FindById<SoundNode>("mc_sfxDaubColorChangeSound");
            base.InitializeComponents();
        }
    }
}
