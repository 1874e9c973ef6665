/*
 * View for the edit-email popup. At construction it finds its named child nodes and checks all but
 * the close button with VerifyElementNotNull. It forwards button, checkbox and text events to its
 * public events, and exposes setters that switch node states for the controller. Checking the
 * default-email checkbox disables the editor and hides the soft keyboard; unchecking re-enables
 * the editor and shows the keyboard.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using ContentSystem;
using Monosyne;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Glyph;
using Monosyne.Input;
using Monosyne.Scene.Common.Svg;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.EditProfile.Email.Views
{
	internal class EditEmailPopup : BB.Assets.Popup<String>, IEditEmailPopup
	{
		/// <summary>
		/// Each event starts with an empty handler, so raising it directly never meets a null
		/// delegate, even with no subscriber.
		/// </summary>
		public event Action<Boolean> DefaultEmailClicked = (_) => {};
		public event Action SubmitButtonClicked = () => {};
		public event Action PrivacyPolicyButtonClicked = () => {};
        public event Action<String> EmailTextChanged = (_) => { };
        public event Action Appeared = () => {};

        private readonly ControlNode _messageContent;
        private readonly ControlNode _inputEmailStatus;
		private readonly ControlNode _verificationContent;
        private readonly IControlComponentHolder _titleContent;
        private readonly AbstractButtonNode _setButton;
		private readonly CheckBoxNode _defaultEmailCheckbox;
		private readonly TextLineEditorNode _editorNode;
        private readonly AbstractTextRendererNode _defaultEmail;
        private readonly AbstractTextRendererNode _rewardAmount;

		public EditEmailPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, AbstractTouchTranslator touchTranslator) : base(rootNode, contentManager)
		{
			HandleCloseButton(rootNode.FindById<AbstractButtonNode>("close_btn"));
            _messageContent = rootNode.FindById<ControlNode>("msg_cont").VerifyElementNotNull<ControlNode>("msg_cont");
            _rewardAmount = rootNode.FindById<AbstractTextRendererNode>("credit_amount").VerifyElementNotNull<AbstractTextRendererNode>("credit_amount");
            _inputEmailStatus = rootNode.FindById<ControlNode>("input_email_status").VerifyElementNotNull<ControlNode>("input_email_status");
			_verificationContent = rootNode.FindById<ControlNode>("verification_cont").VerifyElementNotNull<ControlNode>("verification_cont");
            _setButton = rootNode.FindById<AbstractButtonNode>("set_btn").VerifyElementNotNull<AbstractButtonNode>("set_btn");
			_defaultEmailCheckbox = rootNode.FindById<CheckBoxNode>("default_email_checkbox").VerifyElementNotNull<CheckBoxNode>("default_email_checkbox");
            _editorNode = rootNode.FindById<TextLineEditorNode>("editor_node").VerifyElementNotNull<TextLineEditorNode>("editor_node");
            _defaultEmail = rootNode.FindById<AbstractTextRendererNode>("default_email").VerifyElementNotNull<AbstractTextRendererNode>("default_email");
            _titleContent = rootNode.FindById<IControlComponentHolder>("set_email_title").VerifyElementNotNull<IControlComponentHolder>("set_email_title");

            AbstractButtonNode privacyPolicyButton = rootNode.FindById<AbstractButtonNode>("pp_btn").VerifyElementNotNull<AbstractButtonNode>("pp_btn");
            privacyPolicyButton.Clicked += () => { PrivacyPolicyButtonClicked(); };

            _editorNode.AddHideInputBehavior(touchTranslator);
			_editorNode.AddSoftInputAlignmentBehavior(rootNode);
            _setButton.Clicked += () => { SubmitButtonClicked(); };

			_defaultEmailCheckbox.Clicked += OnCheckBoxClicked;
			_editorNode.EditableText.TextChanged += OnTextChanged;
			// Asks for an email-style soft keyboard on the editor.
			_editorNode.SoftInputType = SoftInputType.Email;
            HandleEnterKey(_setButton);
		}

        public void SetEmailAddress(String address)
        {
            _editorNode.EditableText.Text = address;
        }

        public void SetSubmitButtonEnabled(Boolean enabled)
        {
            // "up" is the enabled state and "disabled" the inactive one.
            _setButton.ToState(enabled ? "up" : "disabled");
        }

        public void SetVerificationContent(Boolean withDefaultEmail)
        {
            // "email" is used when a default address is offered and "none" otherwise.
            // SetIncorrectEmailEntered puts the same node into "error", and the next call here
            // replaces it.
            _verificationContent.ToState(withDefaultEmail ? "email" : "none");
        }

        public void SetDefaultEmailText(String address)
        {
            _defaultEmail.SetText(address);
        }

        public void SetIncorrectEmailEntered()
        {
            _verificationContent.ToState("error");
        }

        public void SetVerificationRewardAmount(Int64 amount)
        {
            _messageContent.ToState("reward");
            _rewardAmount.SetText(amount.ToCommaSeparatedString());
        }

        /// <summary>
        /// Used for a verified address: shows the plain email message and the "update" title
        /// instead of the reward text.
        /// </summary>
        public void SetNoVerificationReward()
        {
            _messageContent.ToState("email");
            _titleContent.ToState("update");
        }

        public void CheckDefaultEmail()
        {
            // Sets the box in code and then runs the click path, so the controller receives
            // DefaultEmailClicked(true) just as it would for a user click.
            _defaultEmailCheckbox.Checked = true;
            OnCheckBoxClicked();
        }

        protected override void OnShowed()
        {
            // Appeared is raised before the base class handles the showing.
            Appeared();
            base.OnShowed();
        }

		protected override void OnDispose()
		{
			_defaultEmailCheckbox.Clicked -= OnCheckBoxClicked;
			_editorNode.EditableText.TextChanged -= OnTextChanged;

			base.OnDispose();
		}

        private void OnCheckBoxClicked()
        {
            // The controller hears the Checked value first and updates the editor text; only then
            // do the editor's enabled state and keyboard follow.
            Boolean selected = _defaultEmailCheckbox.Checked;
            DefaultEmailClicked(selected);
            SetDefaultEmailSelected(selected);
        }

        private void OnTextChanged(String text)
        {
            EmailTextChanged(text);
        }

        private void SetDefaultEmailSelected(Boolean selected)
		{
			if (selected)
			{
				_editorNode.WidgetState = WidgetState.Disabled;
				_inputEmailStatus.ToState("inactive");
				// Dispatches a hidden-by-system soft input event so the keyboard goes away while
				// the editor is disabled.
				_editorNode.DispatchEvent(new SoftInputEvent(SoftInputState.HiddenBySystem));
			}
			else
			{
				_editorNode.WidgetState = WidgetState.Enabled;
                _inputEmailStatus.ToState("active");
				_editorNode.ShowSoftInput();
			}
		}
	}
}
