/*
 * Scene-backed view for chat settings, with checkboxes for chat, emoticons and notifications,
 * three font size checkboxes that act as one choice, and a block list button. Clicks adjust the
 * related controls and raise events carrying the new state for the controller to store.
 * _emoticonsEnabled remembers the emoticon choice while chat is off, so turning chat back on
 * restores it. WithSounds must be called before clicks arrive, because the handlers call _sounds.
 */
using System;
using System.Threading.Tasks;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Fsm;
using PackageAttributes;
using BB.Assets;
using Monosyne.Scene.V3;
using Monosyne.Content;

namespace BB.Features.Chat.Settings.Views
{
	[SceneResource("external/features/chat/chat", "chat_settings#.object")]
	public class ChatSettingsView : UiControl, IChatSettingsView
	{
		/// <summary>
		/// Empty default handlers let the events be raised without null checks.
		/// </summary>
		public event Action<bool> EnabledChanged = a => { };
		public event Action<bool> EmoticonsChanged = a => { };
		public event Action<bool> NotificationChanged = a => { };
		public event Action<ChatFontSize> FontSizeChanged = a => { };
		public event Action BlockListClicked = () => { };

		/// <summary>
		/// Kept apart from the checkbox, which is forced off while chat is disabled.
		/// </summary>
		private bool _emoticonsEnabled;
		private ChatFontSize _fontSize;
		private Chat.Views.IChatSounds _sounds;

		public ChatSettingsView(ContainerNode rootNode, IHierarchicContentManager contentManager)
			: base(rootNode, contentManager)
		{
			// The constructor subscribes to controls that InitializeComponents assigns, so those
			// lookups must have run during base construction.
			_block_list_button.Clicked += () => BlockListClicked();
			_toggle_chat_button.Clicked += OnChatClicked;
			_toggle_smiles_button.Clicked += OnSmiliesClicked;
			_new_chat.Clicked += OnNotificationClicked;
			_text_size_button_0.Clicked += () => OnFontSizeSelect(_text_size_button_0, ChatFontSize.Small);
			_text_size_button_1.Clicked += () => OnFontSizeSelect(_text_size_button_1, ChatFontSize.Middle);
			_text_size_button_2.Clicked += () => OnFontSizeSelect(_text_size_button_2, ChatFontSize.Big);
		}

		public void WithData(bool chatEnabled, bool emoticonsEnabled, bool notificationsEnabled, ChatFontSize fontSize)
		{
			_emoticonsEnabled = emoticonsEnabled;
			_fontSize = fontSize;
			_toggle_chat_button.Checked = chatEnabled;
			// The emoticon box is checked only when both flags are on; with emoticonsEnabled true
			// and chatEnabled false it shows unchecked while the remembered flag stays true.
			_toggle_smiles_button.Checked = emoticonsEnabled && chatEnabled;
			_new_chat.Checked = notificationsEnabled;
			SetFontSize(fontSize);
		}

		public void WithSounds(Chat.Views.IChatSounds chatSounds)
		{
			_sounds = chatSounds;
		}

		private void OnNotificationClicked()
		{
			_sounds.ClickSound();
			NotificationChanged(_new_chat.Checked);
		}

		private void OnSmiliesClicked()
		{
			_sounds.ClickSound();
			_emoticonsEnabled = _toggle_smiles_button.Checked;
			// Ticking emoticons while chat is off also turns chat on, raising EnabledChanged
			// before EmoticonsChanged.
			if (_emoticonsEnabled && !_toggle_chat_button.Checked)
			{
				_toggle_chat_button.Checked = true;
				EnabledChanged(true);
			}
			EmoticonsChanged(_emoticonsEnabled);
		}

		private void OnChatClicked()
		{
			_sounds.ClickSound();
			// Re-enabling chat restores the emoticon box from the remembered flag; disabling it
			// unchecks the box without touching the flag or raising EmoticonsChanged.
			if (_emoticonsEnabled && _toggle_chat_button.Checked)
			{
				_toggle_smiles_button.Checked = true;
			}
			else if (!_toggle_chat_button.Checked)
			{
				_toggle_smiles_button.Checked = false;
			}

			EnabledChanged(_toggle_chat_button.Checked);
		}

		private void OnFontSizeSelect(CheckBoxNode checkBox, ChatFontSize fontSize)
		{
			// Clicking the size already selected sets its box back to checked and returns with no
			// event or sound.
			if (fontSize == _fontSize)
			{
				checkBox.Checked = true;
				return;
			}
			_fontSize = fontSize;
			SetFontSize(_fontSize);
			FontSizeChanged(_fontSize);
			_sounds.ClickSound();
		}

		private void SetFontSize(ChatFontSize fontSize)
		{
			// Checks exactly one box; any value other than Small or Big, Middle included, selects
			// the middle box.
			switch (fontSize)
			{
				case ChatFontSize.Small:
				{
					_text_size_button_0.Checked = true;
					_text_size_button_1.Checked = false;
					_text_size_button_2.Checked = false;
					break;
				}
				case ChatFontSize.Big:
				{
					_text_size_button_0.Checked = false;
					_text_size_button_1.Checked = false;
					_text_size_button_2.Checked = true;
					break;
				}
				default:
				{
					_text_size_button_0.Checked = false;
					_text_size_button_1.Checked = true;
					_text_size_button_2.Checked = false;
					break;
				}
			}
		}

		/// <summary>
		/// Sends the "up" event to this control's state machine; the other Up methods do the same
		/// for their controls, and the Async forms go through SendEventAsync.
		/// </summary>
		private void Toggle_smiles_button_Up()
		{
			_toggle_smiles_button.StateMachine.SendEvent("up");
		}

		private Task Toggle_smiles_button_Up_Async()
		{
			return SendEventAsync(_toggle_smiles_button, "up");
		}

		private void Toggle_chat_button_Up()
		{
			_toggle_chat_button.StateMachine.SendEvent("up");
		}

		private Task Toggle_chat_button_Up_Async()
		{
			return SendEventAsync(_toggle_chat_button, "up");
		}

		private void Block_list_button_Up()
		{
			_block_list_button.StateMachine.SendEvent("up");
		}

		private Task Block_list_button_Up_Async()
		{
			return SendEventAsync(_block_list_button, "up");
		}

		private void Text_size_button_0_Up()
		{
			_text_size_button_0.StateMachine.SendEvent("up");
		}

		private Task Text_size_button_0_Up_Async()
		{
			return SendEventAsync(_text_size_button_0, "up");
		}

		private void Text_size_button_1_Up()
		{
			_text_size_button_1.StateMachine.SendEvent("up");
		}

		private Task Text_size_button_1_Up_Async()
		{
			return SendEventAsync(_text_size_button_1, "up");
		}

		/// <summary>
		/// This control also takes a second event, "up1", alongside "up".
		/// </summary>
		private void Text_size_button_1_Up1()
		{
			_text_size_button_1.StateMachine.SendEvent("up1");
		}

		private Task Text_size_button_1_Up1_Async()
		{
			return SendEventAsync(_text_size_button_1, "up1");
		}

		private void Text_size_button_2_Up()
		{
			_text_size_button_2.StateMachine.SendEvent("up");
		}

		private Task Text_size_button_2_Up_Async()
		{
			return SendEventAsync(_text_size_button_2, "up");
		}

		private void New_chat_Up()
		{
			_new_chat.StateMachine.SendEvent("up");
		}

		private Task New_chat_Up_Async()
		{
			return SendEventAsync(_new_chat, "up");
		}

		protected override void InitializeComponents()
		{
			// Each control is found by its scene id, including the sound nodes inside two buttons,
			// before base initialization runs.
			_toggle_smiles_button = _rootNode.FindById<CheckBoxNode>("toggle_smiles_button");
			_toggle_chat_button = _rootNode.FindById<CheckBoxNode>("toggle_chat_button");
			_block_list_button = _rootNode.FindById<ButtonNode>("block_list_button");
			_text_size_button_0 = _rootNode.FindById<CheckBoxNode>("text_size_button_0");
			_text_size_button_1 = _rootNode.FindById<CheckBoxNode>("text_size_button_1");
			_text_size_button_2 = _rootNode.FindById<CheckBoxNode>("text_size_button_2");
			_tf_notify = _rootNode.FindById<Monosyne.Scene.V3.BitmapTextNode>("tf_notify");
			_new_chat = _rootNode.FindById<CheckBoxNode>("new_chat");
			_block_list_button_mc_sfxButtonSound = _block_list_button.FindById<Monosyne.Scene.V3.SoundNode>("mc_sfxButtonSound");
			_new_chat_mc_sfxButtonSound = _new_chat.FindById<Monosyne.Scene.V3.SoundNode>("mc_sfxButtonSound");
			base.InitializeComponents();
		}

		private CheckBoxNode _toggle_smiles_button;
		private CheckBoxNode _toggle_chat_button;
		private ButtonNode _block_list_button;
		private CheckBoxNode _text_size_button_0;
		private CheckBoxNode _text_size_button_1;
		private CheckBoxNode _text_size_button_2;
		private Monosyne.Scene.V3.BitmapTextNode _tf_notify;
		private CheckBoxNode _new_chat;
		private Monosyne.Scene.V3.SoundNode _block_list_button_mc_sfxButtonSound;
		private Monosyne.Scene.V3.SoundNode _new_chat_mc_sfxButtonSound;
	}
}
