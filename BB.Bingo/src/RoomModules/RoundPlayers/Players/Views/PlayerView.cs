/*
 * Binds one player's data to nodes that the constructor finds by id in a prepared node tree: name,
 * place, credits, country flag, avatar and badge. Name, place and credits are text or state
 * changes. The flag, avatar and badge are swapped in: each setter first removes and disposes the
 * previous one from its placeholder, then attaches the new one. The avatar and the badge share the
 * avatar placeholder, and the badge is added with its own draw order. SetBadgePath affects only a
 * badge that was attached earlier through SetBadge.
 */
using BB.Assets;
using BB.Bingo.Common.Utils;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using JetBrains.Annotations;

namespace BB.Bingo.RoomModules.RoundPlayers.Players.Views
{
    internal class PlayerView : UiControl, IPlayerView
    {
        /// <summary>
        /// The draw order given to the badge inside the avatar placeholder, which it shares with
        /// the avatar view.
        /// </summary>
        private const int BadgeDrawOrder = 2;

        [NotNull]
        private readonly IControlComponentHolder _viewStates;

        [NotNull]
        private readonly IControlComponentHolder _creditsState;

        [NotNull]
        private readonly ContainerNode _flagPlaceholder;

        [NotNull]
        private readonly ContainerNode _avatarPlaceholder;

        [NotNull]
        private readonly AbstractTextRendererNode _userName;

        [NotNull]
        private readonly AbstractTextRendererNode _credits;

        [NotNull]
        private readonly AbstractTextRendererNode _userPlace;

        [NotNull]
        private readonly AbstractTextRendererNode _userPlaceSuffix;

        /// <summary>
        /// These stay null until the matching Set call; the Active properties below only test them
        /// for null.
        /// </summary>
        private AbstractNode _flagNode;
        private IUserAvatarView _avatarView;
        private IBadgeView _badgeView;

        public PlayerView(
            [NotNull] ContainerNode rootNode,
            [NotNull] IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _viewStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item");
            _creditsState = rootNode.FindByIdAndVerify<IControlComponentHolder>("credits_container");

            _flagPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("flag_placeholder");
            _avatarPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("user_photo_placeholder");

            _credits = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("reward_text_tf");
            _userName = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("username_text_tf");
            _userPlace = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("user_place_text");
            _userPlaceSuffix = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("user_place_suffix_text");
        }

        /// <summary>
        /// This is the size of the avatar placeholder; PlayerViewsPool passes it when it creates
        /// the avatar for this view.
        /// </summary>
        public Size FrameSize => _avatarPlaceholder.BoundingRect.Size();
        private bool FlagActive => _flagNode != null;
        private bool AvatarActive => _avatarView != null;
        private bool BadgeActive => _badgeView != null;

        public void SetName(string name)
        {
            _userName.SetText(name);
        }

        /// <summary>
        /// A place of 0 or less clears both the number and its suffix; place 3 shows "3" plus
        /// NumericUtils.GetNumberSuffix(3). creditsWon above 0 switches the credits container to
        /// "show", otherwise to "default". The credits text is set in both cases, so 0 still writes
        /// "0".
        /// </summary>
        public void SetWinnerPlace(int place, int creditsWon)
        {
            string placeAsString = place > 0 ? place.ToString() : string.Empty;
            _userPlace.SetText(placeAsString);

            string suffix = place > 0 ? NumericUtils.GetNumberSuffix(place) : string.Empty;
            _userPlaceSuffix.SetText(suffix);

            var creditsState = creditsWon > 0 ? "show" : "default";
            _creditsState.ToState(creditsState);

            _credits.SetText(creditsWon.ToString());
        }

        public void SetFlag(AbstractNode flag)
        {
            ClearFlag();

            _flagNode = flag;

            // The flag is positioned at the centre of the placeholder; a 40x30 placeholder gives
            // position (20, 15). It is then added with StretchMode.Strict scaling.
            var flagPlaceholderSize = _flagPlaceholder.BoundingRect.Size();
            var flagPlaceholderSizeF = new SizeF(flagPlaceholderSize);
            flag.TransformModel.Position = new Vector2D(flagPlaceholderSizeF.Width / 2, flagPlaceholderSizeF.Height / 2);
            _flagPlaceholder.AddWithScaling(flag, StretchMode.Strict);
        }

        public void SetAvatarView([NotNull] IUserAvatarView avatarView)
        {
            ClearAvatar();

            _avatarView = avatarView;
            // Unlike the flag, the avatar is placed at the placeholder's top-left position, not at
            // its centre.
            var avatarPlaceholderPosition = _avatarPlaceholder.BoundingRect.Position();
            avatarView.Content.TransformModel.Position = avatarPlaceholderPosition;
            _avatarPlaceholder.AddChild(avatarView);
        }

        public void ShowWinnerAnimation()
        {
            _viewStates.ToState("anim");
        }

        public void SetBadge([NotNull] IBadgeView badge)
        {
            ClearBadge();

            _badgeView = badge;
            // The badge is scaled to the whole avatar placeholder using StretchMode.Complete.
            badge.Scale(_avatarPlaceholder.BoundingRect.Size(), StretchMode.Complete);
            _avatarPlaceholder.AddChildWithDrawOrder(badge, BadgeDrawOrder);
        }

        public void SetBadgePath([CanBeNull] string badgePath)
        {
            // With no badge attached the path is dropped; otherwise the old path is reset before
            // the new one is set.
            if (BadgeActive)
            {
                _badgeView.Reset();
                _badgeView.SetBadge(badgePath);
            }
        }

        private void ClearFlag()
        {
            if (!FlagActive)
            {
                return;
            }
            // The replaced flag is disposed, so a flag node passed to SetFlag must not be reused
            // elsewhere.
            _flagPlaceholder.RemoveChild(_flagNode, ComponentRemoveMode.Dispose);
            _flagNode = null;
        }

        private void ClearAvatar()
        {
            if (!AvatarActive)
            {
                return;
            }

            // The previous avatar view is removed and disposed; whatever was passed to
            // SetAvatarView belongs to this view from then on.
            _avatarPlaceholder.RemoveChild(_avatarView, ComponentRemoveMode.Dispose);
        }

        private void ClearBadge()
        {
            if (!BadgeActive)
            {
                return;
            }

            // The previous badge is disposed as well, in the same way as the avatar.
            _avatarPlaceholder.RemoveChild(_badgeView, ComponentRemoveMode.Dispose);
        }
    }
}
