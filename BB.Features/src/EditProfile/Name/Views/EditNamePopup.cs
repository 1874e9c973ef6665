/*
 * Rename popup view. The constructor looks up and verifies every element by id, adds editor
 * behaviours and wires the set, close and tooltip handlers. Each text edit clears the error state
 * and turns the set button on or off. A click on the set button and a confirmed tooltip click both
 * raise SetButtonClicked. The owner fills the view through SetName, SetNameMaxLength,
 * SetEditsCountLeft and the error methods. OnDispose unhooks the text and tooltip handlers and
 * disposes the tooltip.
 */
using System;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Glyph;
using Monosyne;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Renderers;
using System.Runtime.CompilerServices;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using TextLine = Monosyne.Glyph.TextLine;
using BB.Features.EditProfile.Views;
using ContentSystem.Scenes;
using BB.UI.ModelView;
using Monosyne.Content;
using Monosyne.Input;

namespace BB.Features.EditProfile.Name.Views
{
    /// <summary>
    /// Rename popup view. The result string is the confirmed name.
    /// </summary>
    internal class EditNamePopup : BB.Assets.Popup<string>, IEditNamePopup
    {
        /// <summary>
        /// Both events start with an empty delegate, so Appeared() and SetButtonClicked() can be
        /// invoked without a null check even when nothing is subscribed.
        /// </summary>
        public event Action Appeared = () => { };
        public event Action SetButtonClicked = () => { };

        private readonly AbstractButtonNode _setButton;
        private readonly TextLineEditorNode _userName;
        private readonly AbstractTextRendererNode _nameMinLength;
        private readonly IControlComponentHolder _nameErrorStates;
        private readonly AbstractTextRendererNode _editLimitationMessage;
        private readonly IControlComponentHolder _editLimitationStates;
        private readonly EditProfileConfirmationTooltipComponent _confirmationTooltipComponent;

        public EditNamePopup(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager, 
            AbstractTouchTranslator touchTranslator,
            InputManager inputManager) : base(rootNode, contentManager)
        {
            // Each lookup is verified here, so a layout that lacks any of these ids fails when the
            // popup is built, not at first use.
            _setButton = rootNode.FindById<AbstractButtonNode>("set_btn")
                .VerifyElementNotNull("set_btn");

            _userName = rootNode.FindById<TextLineEditorNode>("editor_node")
                .VerifyElementNotNull("editor_node");

            _editLimitationMessage = rootNode.FindById<AbstractTextRendererNode>("change_name_lbl")
                .VerifyElementNotNull("change_name_lbl");

            _editLimitationStates = rootNode.FindById<IControlComponentHolder>("change_name_desc")
                .VerifyElementNotNull("change_name_desc");

            // These editor behaviours are added here and are never removed in OnDispose.
            _userName.AddHideInputBehavior(touchTranslator);

            _userName.AddSoftInputAlignmentBehavior(this._rootNode);

            _nameMinLength = rootNode.FindById<AbstractTextRendererNode>("min_length_lbl")
                .VerifyElementNotNull("min_length_lbl");

            _nameErrorStates = rootNode.FindById<IControlComponentHolder>("error_desc")
                .VerifyElementNotNull("error_desc");

            // The lambda reads SetButtonClicked at click time, so handlers subscribed after
            // construction are still called.
            _setButton.Clicked += () => SetButtonClicked();
            _userName.EditableText.TextChanged += OnTextChanged;
            HandleCloseButton(rootNode.FindById<AbstractButtonNode>("close_btn")
                .VerifyElementNotNull("close_btn"));
            // Enter key handling is tied to the set button, not to the close button.
            HandleEnterKey(_setButton);

            // The tooltip component is owned by this popup, which disposes it.
            _confirmationTooltipComponent = new EditProfileConfirmationTooltipComponent(
                inputManager,
                rootNode.FindByIdAndVerify<ControlNode>("tooltip_confirm"),
                _setButton);

            _confirmationTooltipComponent.ClickConfirmed += OnClickConfirmed;
        }

        public IEditProfileConfirmationTooltipComponent ConfirmationTooltipComponent => _confirmationTooltipComponent;

        public void SetName(string name)
        {
            _userName.EditableText.Text = name;
        }

        public void SetNameAsWatermark(string name)
        {
            // Only the hint is changed; the edited text and GetName's result stay as they were.
            _userName.View.TextLineRenderer.Watermark = name;
        }

        public string GetName()
        {
            return _userName.EditableText.Text;
        }

        public void ShowMinLengthError(int minLength)
        {
            // The label shows the number itself: a minLength of 3 puts "3" into min_length_lbl
            // under the min_length state.
            _nameErrorStates.ToState("min_length");
            _nameMinLength.SetText(minLength.ToString());
        }

        public void CleanErrorContent()
        {
            _nameErrorStates.ToState("default");
        }

        public void SetNameMaxLength(int maxLength)
        {
            _userName.EditableText.MaxLength = maxLength;
        }

        /// <summary>
        /// Exactly one edit left shows a dedicated label. Any other count, including 0, shows the
        /// number in the substitution label.
        /// </summary>
        public void SetEditsCountLeft(int editsLeft)
        {
            if (editsLeft == 1)
            {
                _editLimitationStates.ToState("once_lbl");
                return;
            }

            _editLimitationStates.ToState("substitution_lbl");
            // For example, 0 edits left shows "0" and 5 shows "5", both in the substitution_lbl
            // state.
            _editLimitationMessage.SetText(editsLeft.ToString());
        }

        public void ShowCleanSpeakError()
        {
            _nameErrorStates.ToState("clean_speak");
        }

        public void DisableSetButton()
        {
            // This lasts only until the next edit: OnTextChanged with non-blank text such as "Ann"
            // sets the button back to "up".
            _setButton.ToState("disabled");
        }

        protected override void OnShowed()
        {
            // Appeared is raised before the base OnShowed runs.
            Appeared();
            base.OnShowed();
        }

        protected override void OnDispose()
        {
            // Both handlers are removed before the tooltip is disposed, and the base dispose runs
            // last.
            _userName.EditableText.TextChanged -= OnTextChanged;
            _confirmationTooltipComponent.ClickConfirmed -= OnClickConfirmed;
            _confirmationTooltipComponent.Dispose();
            base.OnDispose();
        }

        /// <summary>
        /// Any edit clears the error state. Set is disabled while the text is empty or only
        /// whitespace.
        /// </summary>
        private void OnTextChanged(string text)
        {
            // Null, "" and "   " give "disabled"; "Ann" or " A " gives "up".
            _setButton.ToState(string.IsNullOrWhiteSpace(text) ? "disabled" : "up");
            _nameErrorStates.ToState("default");
        }

        /// <summary>
        /// A confirmed click is re-raised as SetButtonClicked.
        /// </summary>
        private void OnClickConfirmed()
        {
            SetButtonClicked();
        }
    }
}
