/*
 * Popup view for choosing an avatar, returning a UserAvatarModel. The constructor wires the close
 * and set buttons and builds a scroll component over a table of avatar template cells. It also
 * reads the grid size and the built-in avatar ids from the edit_avatar_popup config. The scroll
 * component reports selection and social-connect clicks. Selection toggles the set button, and
 * pressing set raises SetClicked with the selected avatar. SetDataModel must run before the set
 * button is used, since it fills the selection the button reads.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.EditProfile.Avatar.Models;
using BB.Features.User.Avatar.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.MVC;
using System.Linq;

namespace BB.Features.EditProfile.Avatar.Views
{
    internal class EditAvatarPopup : Popup<UserAvatarModel>, IEditAvatarPopup
    {
        private readonly ISelectAvatarScrollComponent _selectAvatarComponent;
        private readonly AbstractButtonNode _setButton;

        /// <summary>
        /// Events start with empty handlers, so Invoke needs no null check.
        /// </summary>
        public event Action Appeared = () => { };
        public event Action<UserAvatarModel> SetClicked = a => { };
        public event Action SocialConnectClicked = () => { };

        public EditAvatarPopup(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IEditProfileViewsFactory viewsFactory,
            Func<ContainerNode, IDataViewBinding, ISelectAvatarScrollComponent> componentFactory
        ) : base(rootNode, contentManager)
        {
            _setButton = rootNode.FindById<AbstractButtonNode>("set_btn").VerifyElementNotNull("set_btn");
            HandleCloseButton(rootNode.FindById<AbstractButtonNode>("close_btn").VerifyElementNotNull("close_btn"));
            
            var dataViewBinding = new TableNodeBindingBuilder()
                                  .Add<SelectAvatarViewModel, SelectAvatarTemplateView>(viewsFactory.CreateEditProfileAvatarTemplateView, 10)
                                  .Build();
            _selectAvatarComponent = componentFactory(rootNode, dataViewBinding);
            _selectAvatarComponent.Selected += OnSelected;
            // Social-connect clicks from the grid are passed on unchanged as this popup's own
            // event.
            _selectAvatarComponent.SocialConnectClicked += () => SocialConnectClicked.Invoke();

            var selectAvatarResourceConfig = LoadConfig<SelectAvatarResourceConfig>("edit_avatar_popup");
            Columns = selectAvatarResourceConfig.columns;
            Rows = selectAvatarResourceConfig.rows;
            // Each configured id becomes an Embedded avatar keyed by the id's string form.
            SupportedAvatars = selectAvatarResourceConfig.avatars
                .Select(id => new UserAvatarModel(UserAvatarType.Embedded, id.ToString()))
                .ToList();

            _setButton.Clicked += OnClicked;

            // The Enter key acts like pressing the set button.
            HandleEnterKey(_setButton);
        }

        public int Columns { get; }
        public int Rows { get; }
        public IReadOnlyList<UserAvatarModel> SupportedAvatars { get; }

        public void SetDataModel(SelectAvatarDataModel dataModel)
        {
            _selectAvatarComponent.SetDataModel(dataModel);
            // Sets the starting button state from the preselected cell.
            UpdateSetButton();
        }

        protected override void OnShowed()
        {
            Appeared.Invoke();
            base.OnShowed();
        }

        protected override void OnDispose()
        {
            _selectAvatarComponent.Dispose();

            base.OnDispose();
        }

        private void OnClicked()
        {
            // Sends the avatar held by the currently selected cell, not the cell itself.
            SetClicked.Invoke(_selectAvatarComponent.SelectedAvatar.Avatar);
        }

        private void OnSelected()
        {
            UpdateSetButton();
        }

        private void UpdateSetButton()
        {
            // The button is enabled only while the selected cell reports NewAvatarSelected.
            _setButton.ToState(_selectAvatarComponent.SelectedAvatar.NewAvatarSelected ? "up" : "disabled");
        }
    }
}
