/*
 * Fills a popup with a friend's name, a city name and two city buttons whose states and labels
 * depend on which cities are offered. The constructor resolves every scene node up front and sets
 * the title. Callers then chain WithFriend, WithCurrentCity and WithCitiesOnButtons, each of which
 * returns the same popup so the calls can be combined in one expression.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Postcard.Views;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using ContentSystem.Scenes;
using BB.Features.City.Models;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using BB.Features.Utils;

namespace BB.Features.City
{
    using UI.ShowingBehavior;

    /// <summary>
    /// The <see cref="IFriendNotInCityPopup"/> implementation.
    /// </summary>
    [SceneResource("builtin/features/popups/shared/friend_not_in_city", ResourceNames.SceneObject)]
    public class FriendNotInCityPopup : PopupWithFrame<CityModel>, IFriendNotInCityPopup
    {
        AbstractTextRendererNode _friendName;
        AbstractTextRendererNode _friendsCityName;
        ControlNode _buttonLobbyStates;
        ControlNode _buttonJoinStates;
        AbstractButtonNode _lobbyButton;
        AbstractButtonNode _joinButton;
        AbstractTextRendererNode _lobbyButtonTextContainer;
        AbstractTextRendererNode _joinButtonTextContainer;
        
        /// <summary>
        /// The buttons are found with FindById, and every text and state node is found with
        /// FindByIdAndVerify. Each button has its own text_cont node holding a tf_city text, so the
        /// two tf_city lookups resolve to different nodes.
        /// </summary>
        public FriendNotInCityPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory)
            : base(rootNode, contentManager, uiFactory)
        {
            _lobbyButton = _rootNode.FindById<AbstractButtonNode>("button_lobby");
            _joinButton = _rootNode.FindById<AbstractButtonNode>("button_join");
            _friendName = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_name");
            _friendsCityName = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("friend_city");
            _buttonLobbyStates = _lobbyButton.FindByIdAndVerify<ControlNode>("text_cont");
            _buttonJoinStates = _joinButton.FindByIdAndVerify<ControlNode>("text_cont");
            _lobbyButtonTextContainer = _buttonLobbyStates.FindByIdAndVerify<AbstractTextRendererNode>("tf_city");
            _joinButtonTextContainer = _buttonJoinStates.FindByIdAndVerify<AbstractTextRendererNode>("tf_city");
            
            Title = "Whoops...";
        }

        public IFriendNotInCityPopup WithFriend(string name)
        {
            _friendName.ChangeText(name);
            return this;
        }

        public IFriendNotInCityPopup WithCurrentCity(CityModel model)
        {
            _friendsCityName.ChangeText(model.Name);
            return this;
        }

        /// <summary>
        /// With left null, the lobby button switches to its lobby state, the join button to
        /// continue, and only the right city's name is written. With left set, the lobby button
        /// becomes continue and shows left's name, and the join button becomes join_friend. right
        /// is dereferenced in both branches, so it must not be null.
        /// </summary>
        public IFriendNotInCityPopup WithCitiesOnButtons(CityModel left, CityModel right)
        {
            if (left == null)
            {
                _buttonLobbyStates.ToState("lobby");
                _buttonJoinStates.ToState("continue");
            }
            else
            {
                _buttonLobbyStates.ToState("continue");
                _buttonJoinStates.ToState("join_friend");
                _lobbyButtonTextContainer.ChangeText(left.Name);
            }
                
            _joinButtonTextContainer.ChangeText(right.Name);

            // Each button is handed its own city model, and the lobby button's may be null.
            HandleCloseButton(_lobbyButton, left);
            HandleCloseButton(_joinButton, right);
            return this;
        }
    }
}
