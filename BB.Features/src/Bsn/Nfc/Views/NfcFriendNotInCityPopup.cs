/*
 * A popup telling the player a friend is in another city; its result type is CityModel. The
 * constructor finds the name, room and join nodes and loads "user_cant_join_popup_config".
 * SetCityToJoin must be called to register the join button, together with the city, through
 * HandleCloseButton. The two Set*PopupContent methods switch the join block between the
 * "another_room" and "left" states.
 */
using System;
using BB.Assets;
using BB.Features.City.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Bsn.Nfc.Views
{

    public class NfcFriendNotInCityPopup : Popup<CityModel>, INfcFriendNotInCityPopup
    {
        /// <summary>
        /// Fallback limit, used only when the config failed to load and _config is null.
        /// </summary>
        private const int UserMaxNameLength = 11;

        private readonly AbstractTextRendererNode _playersName;
        private readonly AbstractTextRendererNode _roomName;
        private readonly AbstractButtonNode _joinButton;
        private readonly IControlComponentHolder _joinState;
        private readonly Config _config;

        public event Action Shown = () => { };

        public NfcFriendNotInCityPopup(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _playersName = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("user_name_join_txt");
            _roomName = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("room_name_txt");
            _joinButton = _rootNode.FindByIdAndVerify<AbstractButtonNode>("join_btn");
            _joinState = _rootNode.FindByIdAndVerify<IControlComponentHolder>("join_to_room");
            _config = LoadConfig<Config>("user_cant_join_popup_config");
            HandleCloseButton(_rootNode.FindByIdAndVerify<AbstractButtonNode>("close_btn"));
        }

        public void SetFriendsName(string name)
        {
            // A loaded config with maxNameLength 0 still yields 0, because ?? replaces only a null
            // config, not a zero value.
            _playersName.SetShortenedTextWithEllipsis(name, _config?.maxNameLength ?? UserMaxNameLength);
        }

        public void SetCityToJoin(CityModel cityModel)
        {
            _roomName.SetTextInToBounds(cityModel.Name);
            // Registers the join button together with this city model, the same helper the
            // constructor uses for the close button.
            HandleCloseButton(_joinButton, cityModel);
        }

        public void SetRoomIsAllowedToUserPopupContent()
        {
            _joinState.ToState("another_room");
        }

        public void SetRoomIsNotAllowedToUserPopupContent()
        {
            _joinState.ToState("left");
        }

        protected override void OnShowed()
        {
            // Shown is raised after the base popup's OnShowed.
            base.OnShowed();
            Shown();
        }

        private sealed class Config
        {
            public int maxNameLength;
        }
    }
}
