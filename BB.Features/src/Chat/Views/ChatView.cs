/*
 * Drives the main chat window: it turns button clicks and soft-keyboard events into four outward
 * events and exposes methods that push named events into the state machines of scene nodes. Node
 * references are looked up by id in InitializeComponents, and the constructor then wires handlers
 * onto those nodes, so the lookups must be complete before the constructor body runs. Message text
 * goes from the line editor through Submit, which clears the editor and raises SubmitMessage only
 * for non-blank text. The view owns a sound component and an input-hiding behaviour, and releases
 * both in OnDispose.
 */
using System;
using BB.Assets;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Events.Filters;
using Monosyne.Fsm;
using Monosyne.Glyph;
using Monosyne.Input;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.Chat.Views
{
    /// <summary>
    /// Binds the view to a scene folder and file pattern, and implements IChatView on top of the
    /// node tree held by UiControl.
    /// </summary>
    [SceneResource("external/features/chat/chat", "chat#.object")]
    public class ChatView : UiControl, IChatView
    {
        /// <summary>
        /// Created in the constructor and attached to the root node, so it lives and is disposed
        /// together with this view.
        /// </summary>
        private readonly IChatSounds _sounds;
        private readonly HideInputBehavior<VisualLineCursor, GlyphLineProvider> _hideInputBehavior;
        /// <summary>
        /// Font sizes and font name are read once in the constructor from template text nodes;
        /// later changes to those nodes are not reflected here.
        /// </summary>
        private readonly int _smallFontSize;
        private readonly int _middleFontSize;
        private readonly int _bigFontSize;
        private readonly string _fontName;
        private ControlNode _main_container;
        private ButtonNode _close;
        private ControlNode _top_bar;
        private ContainerNode _scroll_placeholder;
        private ControlNode _text_size_medium;
        private ControlNode _text_size_big;
        private ControlNode _text_size_small;
        private ControlNode _disabled_chat_text;
        private ControlNode _loading;
        private ButtonNode _tab_smilies;
        private ButtonNode _tab_settings;
        private ButtonNode _tab_chat;
        private TextLineEditorNode _editor_node;
        private ButtonNode _send_btn;
        private ButtonNode _chat_now_btn;
        private TtfTextNode _text_field_size;
        private TtfTextNode _text_big;
        private TtfTextNode _text_small;
        private MultilineBitmapTextNode _disabled_chat_text_disabled_chat_text;
        private WidgetNode _touch;
        private TtfTextNode _input_txt;
        private ControlNode _container;
        private SoundNode _tab_smilies_mc_sfxTabClickSound;
        private SoundNode _tab_settings_mc_sfxTabClickSound;
        private SoundNode _tab_chat_mc_sfxTabClickSound;
        private SoundNode _send_btn_mc_sfxButtonSound;
        private SoundNode _chat_now_btn_mc_sfxButtonSound;
        private SpriteNode _cursor_anim;

        /// <summary>
        /// Each event starts with an empty handler, so raising it never needs a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event Action<ChatTabs> TabChaged = tab => { };
        public event Action LoginClicked = () => { };
        public event Action CloseClicked = () => { };
        public event Action<string> SubmitMessage = message => { };

        /// <summary>
        /// The body dereferences node fields at once, so a missing id in the scene would fail here
        /// rather than later.
        /// </summary>
        public ChatView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory, AbstractTouchTranslator touchTranslator)
            : base(rootNode, contentManager)
        {
            {
                _tab_chat.Clicked += () =>
                {
                    TabChaged(ChatTabs.Chat);
                };
                _tab_smilies.Clicked += () =>
                {
                    TabChaged(ChatTabs.Emoticons);
                };
                _tab_settings.Clicked += () =>
                {
                    TabChaged(ChatTabs.Settings);
                };
                _chat_now_btn.Clicked += () =>
                {
                    LoginClicked();
                };
                _close.Clicked += () =>
                {
                    CloseClicked();
                };
                // Send reuses Submit, the same path the soft keyboard takes when it closes, so
                // both ways of sending share the blank-text rule.
                _send_btn.Clicked += Submit;

                _hideInputBehavior = new HideInputBehavior<VisualLineCursor, GlyphLineProvider>(touchTranslator, _editor_node);

                // Each size comes from one of three sample text nodes in the scene, for example
                // the size of text_small becomes MessageSmallFontSize; the font name is taken only
                // from the medium sample.
                _smallFontSize = _text_small.TtfGlyphMapComponent.Context.Size;
                _middleFontSize = _text_field_size.TtfGlyphMapComponent.Context.Size;
                _bigFontSize = _text_big.TtfGlyphMapComponent.Context.Size;
                _fontName = _text_field_size.TtfGlyphMapComponent.FontName;

                var widgetNode = _touch;

                // Accepts only events whose target is the touch widget itself, leaving events
                // aimed at other nodes for their own handlers.
                widgetNode.EventOccured += (node, @event) =>
                {
                    if (node == widgetNode)
                    {
                        @event.Accept(node);
                    }
                };
            }

            // The sound component is added under the root node, and OnDispose removes it with
            // Dispose mode in the reverse order.
            _sounds = uiFactory.Create<IChatSounds>(true);
            _rootNode.AddChild(_sounds);

            // The filter is added before the handler is attached, and every editor event passes
            // through EditorNodeOnEventOccured.
            _editor_node.EventFilters.Add(new AsciiSymbolsFilter());
            _editor_node.EventOccured += EditorNodeOnEventOccured;
        }


        /// <summary>
        /// Write-only: the view does not keep the chosen tab, so callers track it and only the tab
        /// button visuals change.
        /// </summary>
        public ChatTabs ChatTab
        {
            set { SwitchTab(value); }
        }

        public ContainerNode Placeholder  { get { return _scroll_placeholder; } }
        public Size Size { get { return Content.BoundingRect.Size(); } }
        public IChatSounds Sounds { get { return _sounds; } }

        /// <summary>
        /// Show, AnimatedShow and Hide send the main, anim and empty events to the same main
        /// container state machine; the state machine decides the resulting state.
        /// </summary>
        public void Show() { Main_container_Main(); }
        public void AnimatedShow() { Main_container_Anim(); }
        public void Hide() { Main_container_Empty(); }
        public void NeedLogin() { Top_bar_ChatNow(); }

        public int MessageSmallFontSize { get { return _smallFontSize; } }
        public int MessageMiddleFontSize { get { return _middleFontSize; } }
        public int MessageBigFontSize { get { return _bigFontSize; } }
        public string FontName { get { return _fontName; } }

        public void StartLoading() { Loading_Show(); }
        public void StopLoading() { Loading_Default(); }
        public void ShowDisabledText() { Disabled_chat_text_Show(); }
        public void HideDisabledText() { Disabled_chat_text_Default(); }
        public void InsertText(string text) { _editor_node.TextCursor.Insert(text); }
        /// <summary>
        /// Passes ShowSoftInput to Game.Marshal rather than calling it directly.
        /// </summary>
        public void Focus() { Game.Marshal(_editor_node.ShowSoftInput); }

        /// <summary>
        /// Releases the sound component and the input behaviour before base disposal, while
        /// _rootNode is still usable.
        /// </summary>
        protected override void OnDispose()
        {
            _rootNode.RemoveChild(_sounds, ComponentRemoveMode.Dispose);
            _hideInputBehavior.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// The editor is cleared before the blank check, so whitespace-only input is discarded as
        /// well: "  " empties the field and raises nothing, while "hi" empties it and raises
        /// SubmitMessage("hi").
        /// </summary>
        private void Submit()
        {
            var text = _editor_node.EditableText.Text;
            _editor_node.EditableText.Text = string.Empty;
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }
            SubmitMessage(text);
        }

        /// <summary>
        /// Only a SoftInputEvent reporting Hidden triggers a send. The click sound plays first, and
        /// only for non-blank text, because Submit clears the editor and the check afterwards would
        /// always see an empty field.
        /// </summary>
        private void EditorNodeOnEventOccured(WidgetNode widgetNode, Event e)
        {
            var soft = e as SoftInputEvent;
            if (soft != null && soft.State == SoftInputState.Hidden)
            {
                if (!string.IsNullOrWhiteSpace(_editor_node.EditableText.Text))
                {
                    _sounds.ClickSound();
                }
                Submit();
            }
        }

        /// <summary>
        /// The chosen tab's button gets "dis" and the other two get "up", so exactly one tab looks
        /// selected. A value outside the three cases throws ArgumentOutOfRangeException.
        /// </summary>
        private void SwitchTab(ChatTabs tabs)
        {
            switch (tabs)
            {
                case ChatTabs.Chat:
                    Tab_chat_Dis();
                    Tab_smilies_Up();
                    Tab_settings_Up();
                    break;
                case ChatTabs.Emoticons:
                    Tab_chat_Up();
                    Tab_smilies_Dis();
                    Tab_settings_Up();
                    break;
                case ChatTabs.Settings:
                    Tab_chat_Up();
                    Tab_smilies_Up();
                    Tab_settings_Dis();
                    break;
                default:
                    throw new ArgumentOutOfRangeException("tabs", tabs, null);
            }
        }

        #region GENERATED CODE

        /// <summary>
        /// Each helper sends one fixed event name to one node's state machine; each _Async twin
        /// returns the Task from SendEventAsync for the same node and event.
        /// </summary>
        private void Main_container_Main() { _main_container.StateMachine.SendEvent("main"); }
        private System.Threading.Tasks.Task Main_container_Main_Async() { return SendEventAsync(_main_container, "main"); }
        private void Main_container_Anim() { _main_container.StateMachine.SendEvent("anim"); }
        private System.Threading.Tasks.Task Main_container_Anim_Async() { return SendEventAsync(_main_container, "anim"); }
        private void Main_container_Empty() { _main_container.StateMachine.SendEvent("empty"); }
        private System.Threading.Tasks.Task Main_container_Empty_Async() { return SendEventAsync(_main_container, "empty"); }

        private void Close_Up() { _close.StateMachine.SendEvent("up"); }
        private System.Threading.Tasks.Task Close_Up_Async() { return SendEventAsync(_close, "up"); }

        private void Top_bar_Default() { _top_bar.StateMachine.SendEvent("default"); }
        private System.Threading.Tasks.Task Top_bar_Default_Async() { return SendEventAsync(_top_bar, "default"); }
        private void Top_bar_ChatNow() { _top_bar.StateMachine.SendEvent("chat_now"); }
        private System.Threading.Tasks.Task Top_bar_ChatNow_Async() { return SendEventAsync(_top_bar, "chat_now"); }

        private void Tab_smilies_Up() { _tab_smilies.StateMachine.SendEvent("up"); }
        private System.Threading.Tasks.Task Tab_smilies_Up_Async() { return SendEventAsync(_tab_smilies, "up"); }
        private void Tab_smilies_Dis() { _tab_smilies.StateMachine.SendEvent("dis"); }
        private System.Threading.Tasks.Task Tab_smilies_Dis_Async() { return SendEventAsync(_tab_smilies, "dis"); }

        private void Tab_settings_Up() { _tab_settings.StateMachine.SendEvent("up"); }
        private System.Threading.Tasks.Task Tab_settings_Up_Async() { return SendEventAsync(_tab_settings, "up"); }
        private void Tab_settings_Dis() { _tab_settings.StateMachine.SendEvent("dis"); }
        private System.Threading.Tasks.Task Tab_settings_Dis_Async() { return SendEventAsync(_tab_settings, "dis"); }

        private void Tab_chat_Dis() { _tab_chat.StateMachine.SendEvent("dis"); }
        private System.Threading.Tasks.Task Tab_chat_Dis_Async() { return SendEventAsync(_tab_chat, "dis"); }
        private void Tab_chat_Up() { _tab_chat.StateMachine.SendEvent("up"); }
        private System.Threading.Tasks.Task Tab_chat_Up_Async() { return SendEventAsync(_tab_chat, "up"); }

        private void Send_btn_Up() { _send_btn.StateMachine.SendEvent("up"); }
        private System.Threading.Tasks.Task Send_btn_Up_Async() { return SendEventAsync(_send_btn, "up"); }

        private void Chat_now_btn_Up() { _chat_now_btn.StateMachine.SendEvent("up"); }
        private System.Threading.Tasks.Task Chat_now_btn_Up_Async() { return SendEventAsync(_chat_now_btn, "up"); }

        private void Text_size_medium_Default() { _text_size_medium.StateMachine.SendEvent("default"); }
        private System.Threading.Tasks.Task Text_size_medium_Default_Async() { return SendEventAsync(_text_size_medium, "default"); }
        private void Text_size_medium_Show() { _text_size_medium.StateMachine.SendEvent("show"); }
        private System.Threading.Tasks.Task Text_size_medium_Show_Async() { return SendEventAsync(_text_size_medium, "show"); }

        private void Text_size_big_Default() { _text_size_big.StateMachine.SendEvent("default"); }
        private System.Threading.Tasks.Task Text_size_big_Default_Async() { return SendEventAsync(_text_size_big, "default"); }
        private void Text_size_big_Show() { _text_size_big.StateMachine.SendEvent("show"); }
        private System.Threading.Tasks.Task Text_size_big_Show_Async() { return SendEventAsync(_text_size_big, "show"); }

        private void Text_size_small_Default() { _text_size_small.StateMachine.SendEvent("default"); }
        private System.Threading.Tasks.Task Text_size_small_Default_Async() { return SendEventAsync(_text_size_small, "default"); }
        private void Text_size_small_Show() { _text_size_small.StateMachine.SendEvent("show"); }
        private System.Threading.Tasks.Task Text_size_small_Show_Async() { return SendEventAsync(_text_size_small, "show"); }

        private void Disabled_chat_text_Default() { _disabled_chat_text.StateMachine.SendEvent("default"); }
        private System.Threading.Tasks.Task Disabled_chat_text_Default_Async() { return SendEventAsync(_disabled_chat_text, "default"); }
        private void Disabled_chat_text_Show() { _disabled_chat_text.StateMachine.SendEvent("show"); }
        private System.Threading.Tasks.Task Disabled_chat_text_Show_Async() { return SendEventAsync(_disabled_chat_text, "show"); }

        private void Loading_Default() { _loading.StateMachine.SendEvent("default"); }
        private System.Threading.Tasks.Task Loading_Default_Async() { return SendEventAsync(_loading, "default"); }
        private void Loading_Show() { _loading.StateMachine.SendEvent("show"); }
        private System.Threading.Tasks.Task Loading_Show_Async() { return SendEventAsync(_loading, "show"); }

		/// <summary>
		/// Lookups go parent first, because children are searched through fields set just above,
		/// for example _cursor_anim through _container, which is found through _editor_node.
		/// Reordering these lines would read a field that is still null. base.InitializeComponents
		/// runs last, after every field is set.
		/// </summary>
		protected override void InitializeComponents()
		{
            _main_container = _rootNode.FindById<ControlNode>("main_container");
            _close = _main_container.FindById<ButtonNode>("close");
            _top_bar = _main_container.FindById<ControlNode>("top_bar");
            _scroll_placeholder = _main_container.FindById<ContainerNode>("scroll_placeholder");
            _text_size_medium = _main_container.FindById<ControlNode>("text_size_medium");
            _text_size_big = _main_container.FindById<ControlNode>("text_size_big");
            _text_size_small = _main_container.FindById<ControlNode>("text_size_small");
            _disabled_chat_text = _main_container.FindById<ControlNode>("disabled_chat_text");
            _loading = _main_container.FindById<ControlNode>("loading");
            _tab_smilies = _top_bar.FindById<ButtonNode>("tab_smilies");
            _tab_settings = _top_bar.FindById<ButtonNode>("tab_settings");
            _tab_chat = _top_bar.FindById<ButtonNode>("tab_chat");
            _editor_node = _top_bar.FindById<TextLineEditorNode>("editor_node");
            _send_btn = _top_bar.FindById<ButtonNode>("send_btn");
            _chat_now_btn = _top_bar.FindById<ButtonNode>("chat_now_btn");
            _text_field_size = _text_size_medium.FindById<TtfTextNode>("text_field_size");
            _text_big = _text_size_big.FindById<TtfTextNode>("text_big");
            _text_small = _text_size_small.FindById<TtfTextNode>("text_small");
            // The id disabled_chat_text names both the container and its text node; searching
            // under the container picks the inner node.
            _disabled_chat_text_disabled_chat_text = _disabled_chat_text.FindById<MultilineBitmapTextNode>("disabled_chat_text");
            _touch = _loading.FindById<WidgetNode>("touch");
            _input_txt = _editor_node.FindById<TtfTextNode>("input_txt");
            _container = _editor_node.FindById<ControlNode>("container");
            // Three tabs use the same sound id, so each lookup is scoped to its own tab button to
            // get a separate node.
            _tab_smilies_mc_sfxTabClickSound = _tab_smilies.FindById<SoundNode>("mc_sfxTabClickSound");
            _tab_settings_mc_sfxTabClickSound = _tab_settings.FindById<SoundNode>("mc_sfxTabClickSound");
            _tab_chat_mc_sfxTabClickSound = _tab_chat.FindById<SoundNode>("mc_sfxTabClickSound");
            _send_btn_mc_sfxButtonSound = _send_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _chat_now_btn_mc_sfxButtonSound = _chat_now_btn.FindById<SoundNode>("mc_sfxButtonSound");
            _cursor_anim = _container.FindById<SpriteNode>("cursor_anim");
            base.InitializeComponents();
		}

        #endregion
    }
}
