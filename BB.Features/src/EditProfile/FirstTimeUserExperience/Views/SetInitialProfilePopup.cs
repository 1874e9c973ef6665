/*
 * Builds the first-run profile popup from a node tree. It looks up the set, close and country
 * buttons, the name editor, the error label and the country placeholder, forwards their clicks
 * into its own events, and loads the avatar grid size and avatar list from the "set_profile_popup"
 * resource config. The controller reads Rows, Columns and SupportedAvatars to build a data model,
 * then pushes it back with SetDataModel, together with the name, max length and country flag. A
 * set click hands over the editor's current text and the avatar selected in the scroll component,
 * while typing drives the set button and error states.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.EditProfile.Avatar.Models;
using BB.Features.EditProfile.Avatar.Views;
using BB.Features.Inventory.UserInfo.Country;
using BB.Features.User.Avatar.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Input;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.EditProfile.FirstTimeUserExperience.Views
{
    /// <summary>
    /// Popup closing with true on a confirmed set and false on close; it only raises events and
    /// leaves saving to the controller.
    /// </summary>
    internal class SetInitialProfilePopup : Popup<bool>, ISetInitialProfilePopup
    {
        /// <summary>
        /// Rows and Columns are get-only and assigned once from the resource config in the
        /// constructor, so they are fixed before the controller reads them to size the avatar data
        /// model.
        /// </summary>
        public int Rows { get; }

        public int Columns { get; }

        public IReadOnlyList<UserAvatarModel> SupportedAvatars { get; }

        /// <summary>
        /// Events start with an empty delegate, so invoking them never needs a subscriber.
        /// </summary>
        public event Action<string, UserAvatarModel> SetButtonClicked = delegate { };
        public event Action CloseButtonClicked = delegate { };
        public event Action SocialConnectClicked = delegate { };
        public event Action EditCountryClicked = delegate { };
        public event Action Appeared = delegate { };

        private readonly IFlagViewFactory _flagViewFactory;

        private readonly ISelectAvatarScrollComponent _selectAvatarComponent;
        private readonly AbstractButtonNode _setButton;
        private readonly AbstractButtonNode _editCountryButton;
        private readonly TextLineEditorNode _userName;
        private readonly AbstractTextRendererNode _nameMinLength;
        private readonly ContainerNode _placeholderCountry;
        private readonly IControlComponentHolder _nameErrorStates;

        public SetInitialProfilePopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IEditProfileViewsFactory viewsFactory,
            Func<ContainerNode, IDataViewBinding, ISelectAvatarScrollComponent> componentFactory,
            AbstractTouchTranslator touchTranslator,
            IFlagViewFactory flagViewFactory) : base(rootNode, contentManager)
        {
            _flagViewFactory = flagViewFactory;
            _setButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("set_btn");
            _placeholderCountry = rootNode.FindById<ContainerNode>("placeholder_country").VerifyElementNotNull("placeholder_country");
            _editCountryButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("edit_country_button");
            _editCountryButton.Clicked += () => EditCountryClicked?.Invoke();
            _userName = rootNode.FindById<TextLineEditorNode>("user_name").VerifyElementNotNull("user_name");
            _userName.AddHideInputBehavior(touchTranslator);
            _nameMinLength = rootNode.FindById<AbstractTextRendererNode>("min_length_lbl").VerifyElementNotNull("min_length_lbl");
            _nameErrorStates = rootNode.FindById<IControlComponentHolder>("error_desc").VerifyElementNotNull("error_desc");

            // The close button is not kept in a field; it is only looked up to forward its click
            // to CloseButtonClicked.
            rootNode
                .FindById<AbstractButtonNode>("close_btn")
                .VerifyElementNotNull("close_btn")
                .Clicked += () => CloseButtonClicked?.Invoke();

            // Enter presses the set button, taking the same path as a click.
            HandleEnterKey(_setButton);
            
            // The set click goes through OnSetButtonClicked, which reads the name and selected
            // avatar at the moment of the click rather than caching them.
            _setButton.Clicked += OnSetButtonClicked;

            _userName.EditableText.TextChanged += OnUserNameChanged;
            
            // The binding pairs each SelectAvatarViewModel with a SelectAvatarTemplateView made by
            // the views factory's set-profile template method.
            IDataViewBinding avatarsBinding = new TableNodeBindingBuilder()
                .Add<SelectAvatarViewModel, SelectAvatarTemplateView>(viewsFactory.CreateSetProfileAvatarTemplateView, 5)
                .Build();
            
            // The scroll component is built on the same root node, and its social connect click is
            // re-raised as this popup's SocialConnectClicked.
            _selectAvatarComponent = componentFactory(rootNode, avatarsBinding);
            _selectAvatarComponent.SocialConnectClicked += () => SocialConnectClicked?.Invoke();
            
            var config = LoadConfig<SelectAvatarResourceConfig>("set_profile_popup");
            Columns = config.columns;
            Rows = config.rows;
            // Config avatar ids become embedded avatar models whose id is the number's string
            // form, e.g. 7 becomes "7".
            SupportedAvatars = config.avatars.Select(id => new UserAvatarModel(UserAvatarType.Embedded, id.ToString())).ToList();
        }

        public void SetDataModel(SelectAvatarDataModel model)
        {
            _selectAvatarComponent.SetDataModel(model);
        }

        public void SetName(string name)
        {
            _userName.EditableText.Text = name;
        }
        
        /// <summary>
        /// The watermark goes to the renderer, not to EditableText, so it is not part of the text
        /// the set click sends.
        /// </summary>
        public void SetNameAsWatermark(string name)
        {
            _userName.View.TextLineRenderer.Watermark = name;
        }
        
        public void SetCountry(string countryFlag)
        {
            // The previous flag view is removed and disposed before a new one is added, so the
            // placeholder holds at most one.
            if (_countyView != null)
            {
                _placeholderCountry.RemoveChild(_countyView, ComponentRemoveMode.RemoveAndDispose);
            }

            _flag = countryFlag;

            _countyView = _flagViewFactory.Create(_flag);
            _placeholderCountry.AddChild(_countyView);
        }
        
        /// <summary>
        /// The limit applies to the editable text, so it caps typing after any text already set by
        /// SetName.
        /// </summary>
        public void SetNameMaxLength(int maxLength)
        {
            _userName.EditableText.MaxLength = maxLength;
        }

        /// <summary>
        /// The error component is switched first, then the label gets the number, e.g. a minimum of
        /// 3 shows "3".
        /// </summary>
        public void ShowNameMinLengthError(int minLength)
        {
            _nameErrorStates.ToState("min_length");
            _nameMinLength.SetText(minLength.ToString());
        }
        
        public void ShowNameCleanSpeakError()
        {
            // Only the state changes here; the min-length label keeps whatever text it had.
            _nameErrorStates.ToState("clean_speak");
        }

        /// <summary>
        /// This state lasts only until the next text change, which sets the button to "disabled" or
        /// "up" again.
        /// </summary>
        public void DisableSetButton()
        {
            _setButton.ToState("disabled");
        }

        protected override void OnShowed()
        {
            // Appeared is raised before the base handling, so the controller's impression event
            // comes first.
            Appeared?.Invoke();
            base.OnShowed();
        }

        protected override void OnDispose()
        {
            _setButton.Clicked -= OnSetButtonClicked;
            _userName.EditableText.TextChanged -= OnUserNameChanged;

            // The avatar component is disposed before the flag view is removed and before the base
            // popup is disposed.
            _selectAvatarComponent.Dispose();

            // The flag view is disposed here because SetCountry alone never frees the last one.
            if (_countyView != null)
            {
                _placeholderCountry.RemoveChild(_countyView, ComponentRemoveMode.RemoveAndDispose);
            }

            base.OnDispose();
        }

        private void OnSetButtonClicked()
        {
            // The name is sent untrimmed; trimming for the length check happens in the controller.
            SetButtonClicked?.Invoke(_userName.EditableText.Text, _selectAvatarComponent.SelectedAvatar.Avatar);
        }
        
        /// <summary>
        /// Holds the single flag view currently in the placeholder; it stays null until the first
        /// SetCountry call.
        /// </summary>
        private ContainerNode _countyView;
        private string _flag;

        /// <summary>
        /// An empty name disables the set button, and any edit resets the error state so a stale
        /// error is not left visible.
        /// </summary>
        private void OnUserNameChanged(string name)
        {
            // For example "" gives "disabled" and "A" gives "up"; a name of only spaces is not
            // empty, so the button goes to "up" and the controller's trimmed min-length check
            // rejects it.
            _setButton.ToState(name.IsNullOrEmpty() ? "disabled" : "up");
            _nameErrorStates.ToState("default");
        }
    }
}
