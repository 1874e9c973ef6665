/*
 * Builds the share-with-friends popup from a scene resource. InitializeComponents resolves the
 * named child nodes, and the constructor then wires the share button to ShareClicked and attaches
 * input-hiding behaviour to the text editor. Callers fill the popup through SetData and read the
 * typed text through Message. They wrap long work in ShowLoading, whose returned handle restores
 * the interactive state. OnDispose tears down the input behaviour and the spinner view.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Glyph;
using Monosyne.Input;
using Monosyne.MVC;
using Monosyne.Net;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Streams;
using Monosyne.Utils;
using PackageAttributes;

namespace BB.Features.ShareWithFriends.Views
{
    [SceneResource("builtin/features/popups/shared/share_with_friends", "scene.object")]
    public class ShareWithFriendsPopup : PopupWithFrame<Unit>, IShareWithFriendsPopup
    {
        /// <summary>
        /// Created once per popup and reused by every ShowLoading call: it is added to and removed
        /// from the spinner placeholder rather than recreated.
        /// </summary>
        private readonly Overlays.Views.ILoadingView _loadingView;
        private readonly HideInputBehavior<VisualBlockCursor, GlyphBlockProvider> _hideInputBehavior;
        /// <summary>
        /// Starts as an empty lambda, so the share button handler can raise it without a null check
        /// even when nothing has subscribed.
        /// </summary>
        public event Action ShareClicked = () => { };
        /// <summary>
        /// The body reads _editor_node and _share_btn, so InitializeComponents must have assigned
        /// these fields before it runs.
        /// </summary>
        public ShareWithFriendsPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory,
            AbstractTouchTranslator touchTranslator) : base(rootNode, contentManager, uiFactory)
        {
            _loadingView = uiFactory.Create<Overlays.Views.ILoadingView>(true);
            _hideInputBehavior = new HideInputBehavior<VisualBlockCursor, GlyphBlockProvider>(touchTranslator, _editor_node);
            Title = "SHARE WITH FRIENDS";
            _share_btn.Clicked += () => { ShareClicked(); };
        }

        /// <summary>
        /// Reads the editor's live text, so the value is whatever the user has typed at the moment
        /// of the call.
        /// </summary>
        public string Message => _editor_node.EditableText.Text;

        public Size ItemSize => _item_ph.BoundingRect.Size();

        public void SetData(string title, string body, IContentView view)
        {
            _help_txt.SetText(title);
            _description_txt.SetText(body);
            _item_ph.AddChild(view);
        }

        /// <summary>
        /// Shows the spinner, switches the content to its highlight state, blocks events on the
        /// share button and message text, and hides the close button. The returned DisposableSource
        /// wraps an action that undoes each of these steps in the same order.
        /// </summary>
        public IDisposable ShowLoading()
        {
            AddLoadingView();
            Content_Highlight();
            _share_btn.BlockEvents = true;
            _message_txt.BlockEvents = true;
            HideCloseButton();
            return new DisposableSource(() =>
            {
                RemoveLoadingView();
                Content_Default();
                _share_btn.BlockEvents = false;
                _message_txt.BlockEvents = false;
                ShowCloseButton();
            });
        }

        /// <summary>
        /// The loading view is detached from the spinner placeholder before it is disposed, and
        /// base disposal comes last. The removal also runs when ShowLoading was never called.
        /// </summary>
        protected override void OnDispose()
        {
            _hideInputBehavior.Dispose();
            RemoveLoadingView();
            _loadingView.Dispose();
            base.OnDispose();
        }
        private void AddLoadingView()
        {
            _spinner_ph.AddChild(_loadingView);
        }

        private void RemoveLoadingView()
        {
            _spinner_ph.RemoveChild(_loadingView, ComponentRemoveMode.MarkForRemoval);
        }
        /// <summary>
        /// Each Name_State helper sends one named event to that node's state machine. The matching
        /// _Async variant sends the same event through SendEventAsync and returns its Task.
        /// </summary>
        private void Content_Default()
        {
            _content.StateMachine.SendEvent("default");
        }
        
        private Task Content_Default_Async()
        {
            return SendEventAsync(_content, "default");
        }
        
        private void Content_Highlight()
        {
            _content.StateMachine.SendEvent("highlight");
        }
        
        private Task Content_Highlight_Async()
        {
            return SendEventAsync(_content, "highlight");
        }
        
        private void Share_btn_Up()
        {
            _share_btn.StateMachine.SendEvent("up");
        }
        
        private Task Share_btn_Up_Async()
        {
            return SendEventAsync(_share_btn, "up");
        }
        
        private void Item_bg_Default()
        {
            _item_bg.StateMachine.SendEvent("default");
        }
        
        private Task Item_bg_Default_Async()
        {
            return SendEventAsync(_item_bg, "default");
        }
        
        private void Item_bg_Hide()
        {
            _item_bg.StateMachine.SendEvent("hide");
        }
        
        private Task Item_bg_Hide_Async()
        {
            return SendEventAsync(_item_bg, "hide");
        }
        /// <summary>
        /// The lookups are nested: the sound node is found under the share button, the message text
        /// and container under the editor, and the cursor sprite under that container. Each parent
        /// must therefore be resolved before its children, and base.InitializeComponents runs only
        /// after every field is assigned.
        /// </summary>
        protected override void InitializeComponents()
        {
            _content = _rootNode.FindById<ControlNode>("content");
            _share_btn = _content.FindById<ButtonNode>("share_btn");
            _description_txt = _content.FindById<MultilineTtfTextNode>("description_txt");
            _help_txt = _content.FindById<BitmapTextNode>("help_txt");
            _item_bg = _content.FindById<ControlNode>("item_bg");
            _item_ph = _content.FindById<ContainerNode>("item_ph");
            _editor_node = _content.FindById<TextBlockEditorNode>("editor_node");
            _spinner_ph = _content.FindById<ContainerNode>("spinner_ph");
            _mc_sfxButtonSound = _share_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _message_txt = _editor_node.FindById<MultilineTtfTextNode>("message_txt");
            _container = _editor_node.FindById<ContainerNode>("container");
            _cursor_anim = _container.FindById<SpriteNode>("cursor_anim");
            base.InitializeComponents();
        }
        private ControlNode _content;
        private ButtonNode _share_btn;
        private MultilineTtfTextNode _description_txt;
        private BitmapTextNode _help_txt;
        private ControlNode _item_bg;
        private ContainerNode _item_ph;
        private TextBlockEditorNode _editor_node;
        private ContainerNode _spinner_ph;
        private SoundNode _mc_sfxButtonSound;
        private MultilineTtfTextNode _message_txt;
        private ContainerNode _container;
        private SpriteNode _cursor_anim;
    }
}
