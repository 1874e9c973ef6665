/*
 * Shows a popup that lists blocked or muted users in a scrollable single-column table, or a
 * text-and-resume-button state when the list is not shown. The base constructor path must run
 * InitializeComponents before this constructor's body, because that body already uses the node
 * fields it fills. The constructor builds the table inside the placeholder node and ties the
 * scroll bar to it. WithMode sets the title and caption. Callers then fill the table through
 * Bindings and DataModel, and can wrap loading in the handle from Loading. Each named node state
 * is changed by sending an event string to that node's state machine.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Chat.Moderation.Views;
using BB.Features.User.Avatar.Views;
using BB.Features.Utils;
using BB.Features.Views;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.UI;
using BB.UI.ModelView;
using BB.UI.ScrollBehavior;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.MVC;
using Monosyne.PlatformUtils;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using PackageAttributes;
using System;
using System.Threading.Tasks;

namespace BB.Features.Chat.Moderation.Views
{
    [SceneResource("external/features/chat/block_list", "scene.object")]
    internal class BlockListPopup : PopupWithFrame<Unit>, IBlockListPopup
    {
        /// <summary>
        /// Created in code rather than loaded from the scene, and sized from
        /// _blocklist_placeholder, so it always covers that node's rectangle.
        /// </summary>
        private readonly TableNode _tableNode;
        /// <summary>
        /// Left unassigned until WithMode is called, so it starts as the enum's default value,
        /// which ShowResume checks for.
        /// </summary>
        private BlockListPopupMode _mode;
        private ButtonNode _button_resume;
        private BitmapTextNode _remove_txt;
        private ControlNode _text_container;
        private ControlNode _blocklist_container;
        private ControlNode _loading_text;
        private ControlNode _slider_cont;
        private SoundNode _mc_sfxButtonSound;
        private BitmapTextNode _tf_line0;
        private BitmapTextNode _tf_line1;
        private BitmapTextNode _tf_line2;
        private ControlNode _blocklist_placeholder;
        private BitmapTextNode _tf_loading;
        private SpriteScrollBarNode _scroll_bar;

        public BlockListPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUiFactory uiFactory,
            IPopupKeyboardSettings keyboardSettings) : base(rootNode, contentManager, uiFactory)
        {
            // Starts with the text block and resume button hidden, so the popup opens showing only
            // the list area until ShowResume is called.
            HandleCloseButton(_button_resume);
            _button_resume.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
            Text_container_Hide();
            Button_resume_Hide();

            _tableNode = new TableNode(Game);
            // Viewport, bounds and touch area all take the placeholder's rectangle, so the table
            // draws, clips and takes input over exactly that area.
            _tableNode.ViewportSize = _blocklist_placeholder.BoundingRect.Size();
            _tableNode.BoundingRect = _blocklist_placeholder.BoundingRect;
            _tableNode.TouchableArea = _blocklist_placeholder.BoundingRect;
            // Rows grow to their content while columns are kept inside a width equal to the
            // placeholder width, giving one full-width column.
            _tableNode.DefaultRowResizeMode = ResizeMode.Grow;
            _tableNode.DefaultColumnResizeMode = ResizeMode.KeepInside;
            _tableNode.DefaultColumnWidth = _blocklist_placeholder.BoundingRect.Width;
            _blocklist_placeholder.AddChild(_tableNode);
            // Wraps the scroll bar's current hide rule together with one driven by _slider_cont,
            // so hiding follows both conditions instead of replacing the first.
            _scroll_bar.HideBehavior = new CompositeScrollBarHideBehavior(
                _scroll_bar.HideBehavior,
                new VisibilityScrollBarHideBehavior(_slider_cont));
            _tableNode.VerticalBar = _scroll_bar;
            Slider_cont_Show();
        }

        /// <summary>
        /// Returns this so callers can chain it. Mute gets the mute texts, and any other value,
        /// including the default, gets the block-list texts.
        /// </summary>
        public IBlockListPopup WithMode(BlockListPopupMode mode)
        {
            _mode = mode;
            if (_mode == BlockListPopupMode.Mute)
            {
                Title = "Mute List!";
                _remove_txt.SetText("Remove users from MASTER mute list.");
            }
            else
            {
                Title = "Block List!";
                _remove_txt.SetText("Remove users from your block list.");
            }
            return this;
        }

        public void ShowResume()
        {
            // Acts only while the mode equals the enum default, such as a popup whose WithMode was
            // never called or was given that value. Other modes keep the list visible.
            if (_mode != default(BlockListPopupMode))
            {
                return;
            }
            // Hides the list and shows the text container and resume button in its place.
            _blocklist_placeholder.Hidden = true;
            Text_container_Default();
            Button_resume_Up();
        }

        /// <summary>
        /// Passes straight through to the table, so the table holds the bindings and no copy is
        /// kept here.
        /// </summary>
        public IDataViewBinding Bindings
        {
            get { return _tableNode.Binding; }
            set { _tableNode.Binding = value; }
        }

        public IDataModel DataModel
        {
            get { return _tableNode.DataModel; }
            set { _tableNode.DataModel = value; }
        }

        /// <summary>
        /// Shows the loading text and returns a handle built around Loading_text_Default, so a
        /// caller can put the loading state in a using block.
        /// </summary>
        public IDisposable Loading()
        {
            Loading_text_Show();
            return new DisposableSource(Loading_text_Default);
        }

        /// <summary>
        /// Each state change has two forms: the plain one sends the event straight to the node's
        /// state machine, and the _Async one goes through SendEventAsync and returns a Task to
        /// await.
        /// </summary>
        private void Button_resume_Up()
        {
            _button_resume.StateMachine.SendEvent("up");
        }

        private Task Button_resume_Up_Async()
        {
            return SendEventAsync(_button_resume, "up");
        }

        private void Button_resume_Hide()
        {
            _button_resume.StateMachine.SendEvent("hide");
        }

        private Task Button_resume_Hide_Async()
        {
            return SendEventAsync(_button_resume, "hide");
        }

        private void Text_container_Default()
        {
            _text_container.StateMachine.SendEvent("default");
        }

        private Task Text_container_Default_Async()
        {
            return SendEventAsync(_text_container, "default");
        }

        private void Text_container_Hide()
        {
            _text_container.StateMachine.SendEvent("hide");
        }

        private Task Text_container_Hide_Async()
        {
            return SendEventAsync(_text_container, "hide");
        }

        private void Loading_text_Default()
        {
            _loading_text.StateMachine.SendEvent("default");
        }

        private Task Loading_text_Default_Async()
        {
            return SendEventAsync(_loading_text, "default");
        }

        private void Loading_text_Show()
        {
            _loading_text.StateMachine.SendEvent("show");
        }

        private Task Loading_text_Show_Async()
        {
            return SendEventAsync(_loading_text, "show");
        }

        private void Slider_cont_Default()
        {
            _slider_cont.StateMachine.SendEvent("default");
        }

        private Task Slider_cont_Default_Async()
        {
            return SendEventAsync(_slider_cont, "default");
        }

        private void Slider_cont_Show()
        {
            _slider_cont.StateMachine.SendEvent("show");
        }

        private Task Slider_cont_Show_Async()
        {
            return SendEventAsync(_slider_cont, "show");
        }

        protected override void InitializeComponents()
        {
            // Top-level nodes are found from _rootNode.
            _button_resume = _rootNode.FindById<ButtonNode>("button_resume");
            _remove_txt = _rootNode.FindById<BitmapTextNode>("remove_txt");
            _text_container = _rootNode.FindById<ControlNode>("text_container");
            _blocklist_container = _rootNode.FindById<ControlNode>("blocklist_container");
            _loading_text = _rootNode.FindById<ControlNode>("loading_text");
            _slider_cont = _rootNode.FindById<ControlNode>("slider_cont");
            // These lookups search inside nodes assigned just above, so they must come after those
            // assignments.
            _mc_sfxButtonSound = _button_resume.FindById<SoundNode>("mc_sfxButtonSound");
            _tf_line0 = _text_container.FindById<BitmapTextNode>("tf_line0");
            _tf_line1 = _text_container.FindById<BitmapTextNode>("tf_line1");
            _tf_line2 = _text_container.FindById<BitmapTextNode>("tf_line2");
            _blocklist_placeholder = _blocklist_container.FindById<ControlNode>("blocklist_placeholder");
            _tf_loading = _loading_text.FindById<BitmapTextNode>("tf_loading");
            _scroll_bar = _slider_cont.FindById<SpriteScrollBarNode>("scroll_bar");
            // The base runs only after every field here is assigned.
            base.InitializeComponents();
        }
    }
}
