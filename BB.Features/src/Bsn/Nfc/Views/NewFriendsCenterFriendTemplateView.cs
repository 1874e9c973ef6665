/*
 * Renders one friend entry of a scrollable friends list. The constructor finds named nodes,
 * creates an avatar view inside the avatar placeholder, and extracts the root's layers as the
 * entry's scroll-item views. SetData fills the entry from a FriendsCenterUserModel by choosing
 * level, online, join-button, city-text, size and social-icon states, then stores the model so the
 * join and avatar click handlers can pass it to the observer. Join handling splits on whether
 * playing friends is enabled in settings, with one handler per mode keyed on the city-join status
 * code. Those handlers and ShowJoinTooltip read _config, so SetConfig must come first.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Bsn.Nfc.Models;
using BB.Features.SocialNetwork.Friends.Models;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.Features.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.UI.Controls;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Bsn.Nfc.Views
{
    public class NewFriendsCenterFriendTemplateView : UiControl, INewFriendsCenterFriendTemplateView
    {
        private readonly IBingoSocialNetworkSettings _bingoSocialNetworkSettings;
        private readonly AbstractButtonNode _avatarButton;
        private readonly AbstractButtonNode _joinButton;
        private readonly AbstractTextRendererNode _nameText;
        private readonly AbstractTextRendererNode _cityText;
        private readonly AbstractTextRendererNode _levelText;
        private readonly ControlNode _onlineIconControl;
        /// <summary>
        /// The online/offline indicator is looked up inside the online icon node, not the root.
        /// </summary>
        private readonly ControlNode _onlineControl;
        private readonly ControlNode _levelControl;
        private readonly ControlNode _socialControl;
        private readonly ControlNode _joinButtonControl;
        private readonly ContainerNode _avatarContainer;
        private readonly ContainerNode _joinTooltipPlaceholder;
        /// <summary>
        /// The root node cast to a state holder for the "regular" and "no_join" size states. It
        /// stays null if the root does not implement IControlComponentHolder.
        /// </summary>
        private readonly IControlComponentHolder _sizeControl;
        private readonly IControlComponentHolder _joinButtonVisibilityStates;

        /// <summary>
        /// Filled by ExtractLayersForScrollItem and exposed unchanged through Views. OnDispose
        /// detaches or disposes these same layers.
        /// </summary>
        private readonly IReadOnlyList<AbstractNode> _views;
        private readonly IUserAvatarViewModelFactory _avatarViewModelFactory;
        private readonly IUserAvatarView _userAvatarView;

        /// <summary>
        /// Null until the first SetData, which assigns it last. Click handlers and ShowJoinTooltip
        /// pass or read this value.
        /// </summary>
        private FriendsCenterUserModel _model;
        private INewFriendsCenterFriendTemplateViewObserver _observer;
        private INewFriendsCenterFriendTemplateViewConfig _config;

        public NewFriendsCenterFriendTemplateView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUserAvatarViewFactory avatarViewFactory,
            IUserAvatarViewModelFactory avatarViewModelFactory,
            IBingoSocialNetworkSettings bingoSocialNetworkSettings)
            : base(rootNode, contentManager)
        {
            _avatarContainer = rootNode.FindByIdAndVerify<ContainerNode>("avatar_placeholder");
            _joinTooltipPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("join_tooltip_ph");
            _avatarButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("friend_template");
            _joinButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("friend_join_btn");
            _nameText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_name");
            _cityText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("txt_city_name");
            _levelText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("num_level");
            _onlineIconControl = rootNode.FindByIdAndVerify<ControlNode>("online_icon");
            _onlineControl = _onlineIconControl.FindByIdAndVerify<ControlNode>("online");
            _levelControl = rootNode.FindByIdAndVerify<ControlNode>("level_icon");
            _socialControl = rootNode.FindByIdAndVerify<ControlNode>("social_icon");
            _joinButtonControl = rootNode.FindByIdAndVerify<ControlNode>("blink_animation");
            _joinButtonVisibilityStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("layer_2");
            _sizeControl = rootNode as IControlComponentHolder;

            TemplatePlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("friend_info_dialog_ph");
            _rootNode.ExtractLayersForScrollItem(out _views);
            Views = _views;

            _avatarViewModelFactory = avatarViewModelFactory;
            _bingoSocialNetworkSettings = bingoSocialNetworkSettings;
            // The avatar view is sized once, from the placeholder's bounds at construction time.
            _userAvatarView = avatarViewFactory.Create(_avatarContainer.BoundingRect.Size());
            _avatarContainer.AddChild(_userAvatarView);

            _joinButton.Clicked += OnJoinClicked;
            _avatarButton.Clicked += OnAvatarClicked;
        }

        public FriendsCenterUserModel Model => _model;

        public ContainerNode TemplatePlaceholder { get; }

        /// <summary>
        /// A world-space position, whereas Position is the root's transform position.
        /// </summary>
        public Vector2D JoinTooltipPosition => _joinTooltipPlaceholder.TransformModel.WorldTransform.Position;

        public Vector2D Position => _rootNode.TransformModel.Position;

        public IReadOnlyList<GameComponent> Views { get; }

        public Size ItemSize => _rootNode.BoundingRect.Size();

        public Vector2D GetRelativePosition(AbstractNode node)
        {
            return _rootNode.CalculateRelativePosition(node);
        }

        /// <summary>
        /// Each call unhides every layer and resets the online icon, level, online/offline, social
        /// and avatar-button states. Join, city-text and size states depend on the branch taken
        /// below.
        /// </summary>
        public void SetData(FriendsCenterUserModel model, int tag = 0)
        {
            Views.ForEach(v => v.Hidden = false);

            StateUtils.ToState(_onlineIconControl, "show");

            var profile = model.Profile;

            // A new avatar view model is built for each call from the profile avatar, frame id and
            // user id.
            _userAvatarView.ViewModel = _avatarViewModelFactory.Create(profile.Avatar, model.FrameId, profile.UserId);

            _nameText.SetTextInToBounds(profile.UserName);
            // Friends without a level get the level icon hidden and keep whatever level text was
            // there before.
            if (model.HasLevel)
            {
                StateUtils.ToState(_levelControl, "show");
                _levelText.SetText(model.Level.ToString());
            }
            else
            {
                StateUtils.ToState(_levelControl, "hide");
            }

            if (model.IsOnline)
            {
                // Only dynamic-size rows change layout. An online row goes to "regular", but the
                // join handlers below may switch it back to "no_join".
                if (model.IsDynamicSize)
                {
                    ChangeSize(true);
                }
                
                // Baseline for online rows: city text visible, join button shown and accepting
                // events, and the join layer in "join_btn". The handler chosen next narrows this
                // per status code.
                StateUtils.ToState(_onlineControl, "online");
                _cityText.Hidden = false;
                _joinButton.Hidden = false;
                _joinButton.BlockEvents = false;
                StateUtils.ToState(_joinButtonVisibilityStates, "join_btn");

                if (_bingoSocialNetworkSettings.IsNfcPlayingFriendsEnabled)
                {
                    HandleEnabledJoinButtonVisibility(model);

                    // With playing friends enabled, a friend in a preview city whose status is not
                    // Allowed gets the city text hidden, even if the handler just filled it.
                    if (model.CityJoin.IsInPreviewCity
                        && model.CityJoin.StatusCode != CityJoinStatusCode.Allowed)
                    {
                        _cityText.Hidden = true;
                    }
                }
                else
                {
                    HandleDisabledJoinButtonVisibility(model);
                }
            }
            else
            {
                if (model.IsDynamicSize)
                {
                    ChangeSize(false);
                }

                StateUtils.ToState(_onlineControl, "offline");
                // Offline rows hide both the city text and the join button, and dynamic rows
                // shrink to "no_join".
                _cityText.Hidden = true;
                _joinButton.Hidden = true;
            }

            // A BSN friendship takes precedence, so a friend who is also a Facebook friend gets
            // "show_bb".
            if (model.Relations.IsBsnFriend)
            {
                StateUtils.ToState(_socialControl, "show_bb");
            }
            else if (model.Relations.IsFacebookFriend)
            {
                StateUtils.ToState(_socialControl, "show");
            }
            else
            {
                StateUtils.ToState(_socialControl, "hide");
            }

            // The avatar button returns to "up", and the model is stored only after all states are
            // applied.
            StateUtils.ToState(_avatarButton, "up");
            _model = model;
        }

        public void ShowJoinTooltip(INewFriendsCenterJoinTooltip tooltip, int column)
        {
            // Columns beyond the configured index open to the left. For example, with index 2,
            // column 3 gives Left and column 2 gives Right.
            var direction = column > _config.JoinRightDirectionColumnIndex
                ? AnimationDirection.Left
                : AnimationDirection.Right;
            var cityJoinModel = _model.CityJoin;
            // Status and city name come from the model stored by the last SetData.
            tooltip.SetTooltipData(cityJoinModel.StatusCode, cityJoinModel.CityName, direction);
            tooltip.Show(_joinTooltipPlaceholder);
        }

        public void SetObserver(INewFriendsCenterFriendTemplateViewObserver observer)
        {
            _observer = observer;
        }

        public void SetConfig(INewFriendsCenterFriendTemplateViewConfig config)
        {
            _config = config;
        }

        protected override void OnDispose()
        {
            // Clearing the observer makes both click handlers do nothing, because each checks for
            // null.
            _observer = default;
            _avatarButton.Clicked -= OnAvatarClicked;
            foreach (var view in _views)
            {
                // Layers still attached to a parent are only removed from it; layers without a
                // parent are disposed.
                if (view.HasParent())
                {
                    view.RemoveFromParent();
                }
                else
                {
                    view.Dispose();
                }
            }

            // The avatar view added in the constructor is taken out of its placeholder before base
            // disposal.
            _avatarContainer.RemoveChild(_userAvatarView);
            base.OnDispose();
        }

        private void OnJoinClicked()
        {
            if (_observer != null)
            {
                _observer.OnJoinClicked(_model, this);
            }
        }

        /// <summary>
        /// Used when playing friends is disabled, so the join button stays but its look varies.
        /// Allowed gets "up" and "b_enabled". LockedCity, Other with a city name, and Slots with
        /// the join flag get "up2" and "b_disabled". Other without a name and Lobby with the flag
        /// get "disabled" with events blocked. Slots or Lobby without the flag hide the join
        /// elements and force "no_join" size even on fixed-size rows; unlisted codes shrink only
        /// dynamic rows.
        /// </summary>
        private void HandleDisabledJoinButtonVisibility(FriendsCenterUserModel model)
        {
            var cityJoin = model.CityJoin;
            switch (cityJoin.StatusCode)
            {
                case CityJoinStatusCode.Allowed:
                    StateUtils.ToState(_joinButton, "up");
                    StateUtils.ToState(_joinButtonControl, "b_enabled");
                    // City names are shortened to the configured visual length, which needs
                    // SetConfig to have been called.
                    _cityText.SetShortenedVisualText(cityJoin.CityName, _config.CityNameVisualLength);
                    break;
                case CityJoinStatusCode.LockedCity:
                    StateUtils.ToState(_joinButton, "up2");
                    StateUtils.ToState(_joinButtonControl, "b_disabled");
                    _cityText.SetShortenedVisualText(cityJoin.CityName, _config.CityNameVisualLength);
                    break;
                case CityJoinStatusCode.Other:
                    StateUtils.ToState(_joinButtonControl, "b_disabled");
                    if (cityJoin.HasCityName)
                    {
                        StateUtils.ToState(_joinButton, "up2");
                        _cityText.SetShortenedVisualText(cityJoin.CityName, _config.CityNameVisualLength);
                    }
                    else
                    {
                        StateUtils.ToState(_joinButton, "disabled");
                        _joinButton.BlockEvents = true;
                        _cityText.Hidden = true;
                    }

                    break;
                case CityJoinStatusCode.Slots:
                    // HasJoinButtonForLobbyOrSlots decides whether a Slots or Lobby friend keeps a
                    // join area at all.
                    if (model.CityJoin.HasJoinButtonForLobbyOrSlots)
                    {
                        StateUtils.ToState(_joinButtonControl, "b_disabled");
                        StateUtils.ToState(_joinButton, "up2");
                        _cityText.SetShortenedVisualText(cityJoin.CityName, _config.CityNameVisualLength);
                    }
                    else
                    {
                        HideJoinElements();
                        ChangeSize(false);
                    }

                    break;
                case CityJoinStatusCode.Lobby:
                    if (model.CityJoin.HasJoinButtonForLobbyOrSlots)
                    {
                        StateUtils.ToState(_joinButtonControl, "b_disabled");
                        StateUtils.ToState(_joinButton, "disabled");
                        _joinButton.BlockEvents = true;
                        // Lobby shows the literal text "Lobby" instead of a city name.
                        _cityText.SetText("Lobby");
                    }
                    else
                    {
                        HideJoinElements();
                        ChangeSize(false);
                    }

                    break;
                default:
                    HideJoinElements();
                    if (model.IsDynamicSize)
                    {
                        ChangeSize(false);
                    }

                    break;
            }
        }

        /// <summary>
        /// Used when playing friends is enabled. Only Allowed keeps the join button visible, in
        /// "up" with "b_enabled" and "join_btn". Every other listed status hides it and sets
        /// "no_join_btn", keeping the city text unless Other has no city name. Slots and Lobby
        /// without the join flag, and unlisted codes, follow the same hide-and-shrink rules as the
        /// disabled handler.
        /// </summary>
        private void HandleEnabledJoinButtonVisibility(FriendsCenterUserModel model)
        {
            var cityJoin = model.CityJoin;
            switch (cityJoin.StatusCode)
            {
                case CityJoinStatusCode.Allowed:
                    StateUtils.ToState(_joinButton, "up");
                    StateUtils.ToState(_joinButtonControl, "b_enabled");
                    // Repeats the baseline from SetData so this case does not depend on the order
                    // of earlier steps.
                    _joinButton.Hidden = false;
                    StateUtils.ToState(_joinButtonVisibilityStates, "join_btn");
                    _cityText.SetShortenedVisualText(cityJoin.CityName, _config.CityNameVisualLength);
                    break;
                case CityJoinStatusCode.LockedCity:
                    StateUtils.ToState(_joinButtonVisibilityStates, "no_join_btn");
                    _joinButton.Hidden = true;
                    _cityText.SetShortenedVisualText(cityJoin.CityName, _config.CityNameVisualLength);
                    break;
                case CityJoinStatusCode.Other:
                    if (cityJoin.HasCityName)
                    {
                        StateUtils.ToState(_joinButtonVisibilityStates, "no_join_btn");
                        _joinButton.Hidden = true;
                        _cityText.SetShortenedVisualText(cityJoin.CityName, _config.CityNameVisualLength);
                    }
                    else
                    {
                        StateUtils.ToState(_joinButtonVisibilityStates, "no_join_btn");
                        _joinButton.Hidden = true;
                        _cityText.Hidden = true;
                    }

                    break;
                case CityJoinStatusCode.Slots:
                    if (model.CityJoin.HasJoinButtonForLobbyOrSlots)
                    {
                        StateUtils.ToState(_joinButtonVisibilityStates, "no_join_btn");
                        _joinButton.Hidden = true;
                        _cityText.SetShortenedVisualText(cityJoin.CityName, _config.CityNameVisualLength);
                    }
                    else
                    {
                        HideJoinElements();
                        ChangeSize(false);
                    }

                    break;
                case CityJoinStatusCode.Lobby:
                    if (model.CityJoin.HasJoinButtonForLobbyOrSlots)
                    {
                        StateUtils.ToState(_joinButtonVisibilityStates, "no_join_btn");
                        _joinButton.Hidden = true;
                        _cityText.SetText("Lobby");
                    }
                    else
                    {
                        HideJoinElements();
                        ChangeSize(false);
                    }

                    break;
                default:
                    HideJoinElements();
                    if (model.IsDynamicSize)
                    {
                        ChangeSize(false);
                    }

                    break;
            }
        }

        private void OnAvatarClicked()
        {
            _observer?.OnAvatarClicked(_model, this);
        }   

        /// <summary>
        /// Hides the city text and join button and sets the join layer to "no_join_btn", without
        /// changing the row size.
        /// </summary>
        private void HideJoinElements()
        {
            _cityText.Hidden = true;
            StateUtils.ToState(_joinButtonVisibilityStates, "no_join_btn");
            _joinButton.Hidden = true;
        }

        /// <summary>
        /// true selects "regular" and false selects "no_join" on the root's size holder.
        /// </summary>
        private void ChangeSize(bool isFulSize)
        {
            StateUtils.ToState(_sizeControl, isFulSize ? "regular" : "no_join");
        }
    }
}
