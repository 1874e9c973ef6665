/*
 * Displays one participant row of a scrollable list: name, points, avatar, a background that
 * differs for the current player, and either a place image for ranks 1 to 3 or the rank as text.
 * SetData with tag 0 binds a model, while other tags only drive the row's animation state machine.
 * The avatar, background and place views come from factories that the owner sets beforehand. The
 * last bound model is kept, so a reused row only rebuilds the child views whose inputs changed.
 * Node fields are resolved by id in InitializeComponents.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.PlayerTournament.Tabs.Participants.Common;
using BB.Features.PlayerTournament.Tabs.Participants.Models;
using BB.Features.Rewards.Command;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.UI.ModelView;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.MVC;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.PlayerTournament.Tabs.Participants.Views
{
    [PackageAttributes.SceneResource("external/features/tournament/popups", "user_line.object")]
    internal class ParticipantTemplateView : UiControl, IParticipantTemplateView
    {
        /// <summary>
        /// Ranks from 1 to 3 inclusive get a place image from the place view factory. Any other
        /// rank, including 0 or a negative one, is shown as text.
        /// </summary>
        private const int MinRankWithImage = 1;
        private const int MaxRankWithImage = 3;

        private readonly IUserAvatarViewModelFactory _userAvatarViewModelFactory;

        /// <summary>
        /// These factories are invoked during data binding, so they must be set before the first
        /// SetData with tag 0 that reaches them.
        /// </summary>
        private Func<UserAvatarModel, Size, IUserAvatarView> _userAvatarViewFactory;
        private Func<int, IContentView> _userPlaceViewFactory;
        private Func<bool, IContentView> _userBackgroundViewFactory;

        private IUserAvatarView _userAvatarView;
        private IContentView _userPlaceView;
        private IContentView _userBackgroundView;

        /// <summary>
        /// Previously bound model. It is null until the first bind, which makes every change check
        /// in SetData true on that first call.
        /// </summary>
        private ParticipantViewModel _viewModel;

        private ControlNode _anim_item;
        private ContainerNode _bg_ph;
        private ContainerNode _avatar_ph;
        private ControlNode _place;
        private ContainerNode _item;
        private TtfTextNode _user_name;
        private TtfTextNode _score1;
        private ContainerNode _place_img;
        private TtfTextNode _user_place;

        public ParticipantTemplateView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager,
            IUserAvatarViewModelFactory userAvatarViewModelFactory) : base(rootNode,
            contentManager)
        {
            _userAvatarViewModelFactory = userAvatarViewModelFactory;

            Views = new ContainerNode[] {_rootNode};
        }

        public IReadOnlyList<GameComponent> Views { get; }

        public Size ItemSize => _rootNode.BoundingRect.Size();

        /// <summary>
        /// Tag 0 rebinds the whole row. BlackOverlay and its hiding tag switch the row's overlay
        /// state, LightingAnimation plays only on the current player's row, and any other tag is
        /// ignored.
        /// </summary>
        public void SetData(ParticipantViewModel model, Int32 tag)
        {
            switch (tag)
            {
                case 0:
                    SetData(model);
                    break;
                case ParticipantsTagConstants.BlackOverlay:
                    Anim_item_DefaultBlack();
                    break;
                case ParticipantsTagConstants.BlackOverlayHidingAnimation:
                    Anim_item_ItemAnim();
                    break;
                case ParticipantsTagConstants.LightingAnimation:
                    if (model.IsCurrentPlayer)
                    {
                        Anim_item_ItemUserAnim();
                    }
                    break;
            }
        }

        public void SetUserAvatarViewFactory(Func<Size, IUserAvatarView> userAvatarViewFactory)
        {
        }

        public void SetUserAvatarViewFactory(Func<UserAvatarModel, Size, IUserAvatarView> userAvatarViewFactory)
        {
            _userAvatarViewFactory = userAvatarViewFactory;
        }

        public void SetUserPlaceViewFactory(Func<int, IContentView> userPlaceViewFactory)
        {
            _userPlaceViewFactory = userPlaceViewFactory;
        }

        /// <summary>
        /// Unlike the other setters, this builds the reward view at once, sized to the item node,
        /// and adds it; each call adds one more child.
        /// </summary>
        public void SetTournamentRewardViewFactory(Func<Size, IContentView> viewFactory)
        {
            _item.AddChild(viewFactory.Invoke(_item.BoundingRect.Size()));
        }

        public void SetSeparatorBackgroundViewFactory(Func<bool, IContentView> viewFactory)
        {
            _userBackgroundViewFactory = viewFactory;
        }

        private void SetData(ParticipantViewModel model)
        {
            // Resetting to the default state first means an overlay or lighting state sent earlier
            // by tag does not stay on a row that gets new data.
            Anim_item_Default();
    
            _user_name.SetText(model.Name);
            _score1.SetText(model.Points.ToString());

            // The avatar view is created once per row view. Later binds with a different Id keep
            // that same view and only give it a new avatar view model.
            if (_viewModel?.Id != model.Id)
            {
                if (_userAvatarView == null)
                {
                    _userAvatarView =
                        _userAvatarViewFactory.Invoke(model.Avatar, _avatar_ph.BoundingRect.Size());
                    _avatar_ph.AddChild(_userAvatarView);
                }
                else
                {
                    _userAvatarView.ViewModel = _userAvatarViewModelFactory.Create(model.Avatar);
                }
            }

            // The background is swapped only when the current-player flag flips, or on the first
            // bind, where the lifted comparison of null with a bool is true.
            if (_viewModel?.IsCurrentPlayer != model.IsCurrentPlayer)
            {
                _bg_ph.RemoveChild(_userBackgroundView);
                _userBackgroundView = _userBackgroundViewFactory.Invoke(model.IsCurrentPlayer);
                _bg_ph.AddChild(_userBackgroundView);
            }

            // For example, rank 2 selects the image state and builds a place view only if the
            // previous rank was not 2. Rank 7 selects the text state, removes any place view and
            // writes 7.
            if (model.Rank >= MinRankWithImage && model.Rank <= MaxRankWithImage)
            {
                Place_PlaceImg();
                if (_viewModel?.Rank != model.Rank)
                {
                    _place_img.RemoveChild(_userPlaceView);
                    _userPlaceView = _userPlaceViewFactory.Invoke(model.Rank);
                    _place_img.AddWithScaling(_userPlaceView, StretchMode.Contain);
                }
            }
            else
            {
                Place_PlaceFonts();
                _place_img.RemoveChild(_userPlaceView);
                _user_place.SetText(model.Rank.ToString());
            }

            // This is stored last so the checks above compare against the previous model rather
            // than this one.
            _viewModel = model;
        }

        #region Animations

        /// <summary>
        /// Each helper sends a named event to a node's state machine. The _Async twin sends the
        /// same event through SendEventAsync and returns its Task.
        /// </summary>
        private void Anim_item_ItemAnim()
        {
            _anim_item.StateMachine.SendEvent("item_anim");
        }

        private Task Anim_item_ItemAnim_Async()
        {
            return SendEventAsync(_anim_item, "item_anim");
        }


        private void Anim_item_ItemUserAnim()
        {
            _anim_item.StateMachine.SendEvent("item_user_anim");
        }

        private Task Anim_item_ItemUserAnim_Async()
        {
            return SendEventAsync(_anim_item, "item_user_anim");
        }


        private void Anim_item_Default()
        {
            _anim_item.StateMachine.SendEvent("default");
        }

        private Task Anim_item_Default_Async()
        {
            return SendEventAsync(_anim_item, "default");
        }


        private void Anim_item_DefaultBlack()
        {
            _anim_item.StateMachine.SendEvent("default_black");
        }

        private Task Anim_item_DefaultBlack_Async()
        {
            return SendEventAsync(_anim_item, "default_black");
        }


        private void Place_PlaceImg()
        {
            _place.StateMachine.SendEvent("place_img");
        }

        private Task Place_PlaceImg_Async()
        {
            return SendEventAsync(_place, "place_img");
        }


        private void Place_PlaceFonts()
        {
            _place.StateMachine.SendEvent("place_fonts");
        }

        private Task Place_PlaceFonts_Async()
        {
            return SendEventAsync(_place, "place_fonts");
        }

        #endregion


        protected override void InitializeComponents()
        {
            // Lookups are nested, with later nodes searched inside earlier ones, such as place_img
            // inside place and user_place inside place_img, so this order has to be kept.
            _anim_item = _rootNode.FindById<ControlNode>("anim_item");
            _bg_ph = _anim_item.FindById<ContainerNode>("bg_ph");
            _avatar_ph = _anim_item.FindById<ContainerNode>("avatar_ph");
            _place = _anim_item.FindById<ControlNode>("place");
            _item = _anim_item.FindById<ContainerNode>("item");
            _user_name = _anim_item.FindById<TtfTextNode>("user_name");
            _score1 = _anim_item.FindById<TtfTextNode>("score1");
            _place_img = _place.FindById<ContainerNode>("place_img");
            _user_place = _place_img.FindById<TtfTextNode>("user_place");
            base.InitializeComponents();
        }
    }
}
