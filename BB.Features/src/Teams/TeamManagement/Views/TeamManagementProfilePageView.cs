/*
 * Edits a team's name and description on the profile page and tracks which of the two fields is
 * being edited. Editing is tracked by watching every event that passes through the input manager,
 * not through the editors' own focus. A touch on a field makes it the active field. A touch
 * elsewhere, or Enter released outside the description, ends editing: it hides the soft keyboard
 * and plays fade states on the page container, and four events report these focus changes. Setup
 * fills and limits both fields from the team model and config, and the trimmed getters write the
 * trimmed text back into the editors.
 */
using System;
using BB.Assets;
using BB.Features.Teams.Common.Models;
using BB.Features.Teams.TeamManagement.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Content;
using Monosyne.Components;
using Monosyne.Events;
using Monosyne.Input;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Text;

namespace BB.Features.Teams.TeamManagement.Views
{
    class TeamManagementProfilePageView : UiControl, ITeamManagementProfilePageView
    {
        readonly TextBlockEditorNode _description;
        readonly TextLineEditorNode _name;
        readonly InputManager _inputManager;
        readonly IControlComponentHolder _descriptionErrorStates;
        readonly IControlComponentHolder _nameErrorStates;
        readonly IControlComponentHolder _nameErrorTypeStates;
        readonly AbstractTextRendererNode _nameMinLengthError;
        readonly IControlComponentHolder _pageInputsStateHolder;
        /// <summary>
        /// Holds _name, _description or null; null means no field is active, and LostFocus then
        /// does nothing.
        /// </summary>
        IEventListener _lastEditedField;
        
        public event Action NameFocused = () => { };
        public event Action DescriptionFocused = () => { };
        public event Action NameFocusLost = () => { };
        public event Action DescriptionFocusLost = () => { };
        
        public TeamManagementProfilePageView(ContainerNode rootNode, IHierarchicContentManager contentManager, AbstractTouchTranslator touchTranslator, InputManager inputManager) : base(rootNode, contentManager)
        {
            _inputManager = inputManager;
            // OnDispose removes this handler.
            _inputManager.PropagatingEvent += OnPropagatingEvent;
            _name = rootNode.FindByIdAndVerify<TextLineEditorNode>("team_name_container");
            _name.AddHideInputBehavior(touchTranslator);
            _description = rootNode.FindByIdAndVerify<TextBlockEditorNode>("team_description_container");
            _description.AddHideInputBehavior(touchTranslator);
            _descriptionErrorStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("description_error_msg");
            _nameErrorStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("name_error_msg");
            _nameErrorTypeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("name_error_type");
            _nameMinLengthError = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("name_min_lenght");
            _pageInputsStateHolder = rootNode.FindByIdAndVerify<IControlComponentHolder>("page_state_container");
            FramePulse = rootNode.GetFramePulse();
        }

        public IFramePulse FramePulse { get; }

        /// <summary>
        /// Each call adds another TeamTextInputFilter to both editors, so calling it twice leaves
        /// two filters on each.
        /// </summary>
        public void Setup(TeamModel teamModel, TeamManagementConfig config, ContainerNode popupCanvas)
        {
            _name.EditableText.SetText(teamModel.Name);
            _name.EditableText.MaxLength = config.NameMaxLength;
            _name.EventFilters.Add(new TeamTextInputFilter(config.CharactersFilter, _name));
            
            _description.EditableText.SetText(teamModel.Description);
            _description.EditableText.MaxLength = config.DescriptionMaxLength;
            _description.EventFilters.Add(new TeamTextInputFilter(config.CharactersFilter, _description));

            SetupInputs(popupCanvas);
        }

        /// <summary>
        /// Both name errors share the "show" state; the type holder picks which message is shown.
        /// </summary>
        public void ShowNameCleanSpeakError()
        {
            _nameErrorStates.ToState("show");
            _nameErrorTypeStates.ToState("cleanspeak");
        }

        public void ShowNameMinLengthError(int minLength)
        {
            _nameErrorStates.ToState("show");
            _nameErrorTypeStates.ToState("length");
            // The number is written as plain digits into the message node; for example, 3 shows
            // "3".
            _nameMinLengthError.SetText(minLength.ToString());
        }

        public void ShowDescriptionCleanSpeakError()
        {
            _descriptionErrorStates.ToState("show");
        }

        /// <summary>
        /// When the holder is still in "default", no error has been shown yet, so the "hide"
        /// transition is skipped.
        /// </summary>
        public void HideNameError()
        {
            if (_nameErrorStates.InState("default"))
                return;
            
            _nameErrorStates.ToState("hide");
        }

        public void HideDescriptionError()
        {
            if (_descriptionErrorStates.InState("default"))
                return;
            
            _descriptionErrorStates.ToState("hide");
        }

        /// <summary>
        /// The trim also replaces the editor's text; for example, "  Foxes " becomes "Foxes" both
        /// in the field and in the returned value.
        /// </summary>
        public string GetTrimmedName()
        {
            return GetTrimmedText(_name.EditableText);
        }

        public string GetTrimmedDescription()
        {
            return GetTrimmedText(_description.EditableText);
        }
        
        protected override void OnDispose()
        {
            _inputManager.PropagatingEvent -= OnPropagatingEvent;
            base.OnDispose();
        }

        void SetupInputs(ContainerNode popupCanvas)
        {
            _name.AddSoftInputAlignmentBehavior(popupCanvas);
            _description.AddSoftInputAlignmentBehavior(popupCanvas);
        }
        
        /// <summary>
        /// Any other listener is still stored as the active field, but no fade state plays and no
        /// event fires.
        /// </summary>
        void ObtainFocus(IEventListener eventListener)
        {
            _lastEditedField = eventListener;

            if (_lastEditedField == _name)
            {
                _pageInputsStateHolder.ToState("fadein_name");
                NameFocused();
                return;
            }
            
            if (_lastEditedField == _description)
            {
                _pageInputsStateHolder.ToState("fadein_description");
                DescriptionFocused();
            }
        }

        /// <summary>
        /// The fade state and focus-lost event run while _lastEditedField is still set. The field
        /// then receives a Closed soft-input event, the platform keyboard is hidden, and the field
        /// is cleared.
        /// </summary>
        void LostFocus()
        {
            if (_lastEditedField == _name)
            {
                _pageInputsStateHolder.ToState("fadeout_name");
                NameFocusLost();
            }
            else if (_lastEditedField == _description)
            {
                _pageInputsStateHolder.ToState("fadeout_description");
                DescriptionFocusLost();
            }
            
            if (_lastEditedField != null)
            {
                _lastEditedField.SendEvent(new SoftInputEvent(SoftInputState.Closed));
                _name.Game.Platform.SoftInput.Hide();
                _lastEditedField = null;
            }
        }

        /// <summary>
        /// Enter released inside the description does not end editing there; released in the name
        /// or with no active field, it calls LostFocus.
        /// </summary>
        void OnPropagatingEvent(Event e)
        {
            if (e is KeyEvent ke)
            {
                if (ke.KeyCode == Keys.Enter && ke.State == KeyState.Up)
                {
                    if (_lastEditedField == _description)
                        return;
                    
                    LostFocus();
                    return;
                }
            }
            
            if (e is TouchEvent te)
            {
                var point = te.Touch.Location;
                
                // The name counts only while its events are not blocked; the description check
                // below has no such condition.
                if (_name.Visible && !_name.BlockEvents && _name.IsInPoint(point))
                {
                    // A repeat touch on the active field changes nothing, so the fade-in does not
                    // play again.
                    if (_lastEditedField == _name)
                        return;
                    
                    // The previous field fades out and gets its keyboard closed before the touched
                    // field takes focus.
                    LostFocus();
                    ObtainFocus(_name);
                    return;
                }

                if (_description.Visible && _description.IsInPoint(point))
                {
                    if (_lastEditedField == _description)
                        return;
                    
                    LostFocus();
                    ObtainFocus(_description);
                    return;
                }

                // A touch outside both fields ends editing, and the event is not accepted, so it
                // keeps propagating.
                LostFocus();
            }
        }

        static string GetTrimmedText(EditableTextLine editableText)
        {
            editableText.Text = editableText.Text.Trim();
            return editableText.Text;
        }
    }
}
