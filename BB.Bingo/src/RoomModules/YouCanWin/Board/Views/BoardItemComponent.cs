/*
 * Wraps one slot of the winner board. The constructor finds the slot's state holders, texts and
 * photo placeholder by id and labels the slot with its bingo pattern. SetBadgeView must run before
 * SetupWinner or ClearWinner, since both call the badge view. SetupWinner fills in the avatar,
 * name, badge, place and mode; ClearWinner empties them and returns the slot to the "bcs" state.
 * The slot holds at most one avatar at a time, replaced or removed through ClearAvatar.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Utils;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Components;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.YouCanWin.Board.Views
{
    internal class BoardItemComponent : IBoardItemComponent
    {
        private const int BadgeDrawOrder = 2;


        private readonly IControlComponentHolder   _itemStates;
        private readonly IControlComponentHolder   _modeStates;
        private readonly IControlComponentHolder   _maxModeStates;
        private readonly IControlComponentHolder   _rewardStates;
        private readonly ContainerNode             _photoPlaceholder;
        private readonly AbstractTextRendererNode  _userName;
        private readonly AbstractTextRendererNode  _rewardText;
        private readonly AbstractTextRendererNode  _placeSuffix;
        private readonly AbstractTextRendererNode  _placeText;

        private IUserAvatarView _avatarView;
        private IBadgeView      _badgeView;


        public BoardItemComponent(ContainerNode rootNode, int bingoPatternNumber)
        {
            // The root itself must be a state holder, and the cast throws if it is not.
            _itemStates       = (IControlComponentHolder) rootNode;
            _modeStates       = rootNode.FindByIdAndVerify<IControlComponentHolder>("user_mode");
            _maxModeStates    = rootNode.FindByIdAndVerify<IControlComponentHolder>("active_modes_switcher");
            _rewardStates     = rootNode.FindByIdAndVerify<IControlComponentHolder>("reward_container");
            _photoPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("user_photo_placeholder");
            _userName         = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("username_tf");
            _rewardText       = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("reward_text_tf");
            _placeSuffix      = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("user_place_suffix_text");
            _placeText        = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("user_place_text");

            var titleText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("title_text_tf");
            titleText.SetText(GetPatternName(bingoPatternNumber));

            var patternsStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bingo_patterns");
            // Pattern states are one-based: pattern 0 selects "line_1" and pattern 2 selects
            // "line_3".
            patternsStates.ToState($"line_{bingoPatternNumber + 1}");
        }


        public Size AvatarSize => _photoPlaceholder.BoundingRect.Size();

        private bool AvatarActive => _avatarView != null;


        public void SetupWinner(IUserAvatarView avatar, string name, string badge, int place, int mode)
        {
            SetAvatar(avatar);

            _userName.SetText(name);
            _badgeView.SetBadge(badge);

            // A place of 0 or below shows neither number nor suffix. For example, place 2 shows
            // "2" followed by the suffix from NumericUtils.
            var placeText = place > 0 ? place.ToString() : string.Empty;
            _placeText.SetText(placeText);

            var suffixText = place > 0 ? NumericUtils.GetNumberSuffix(place) : string.Empty;
            _placeSuffix.SetText(suffixText);

            // The mode picks the state by name, so mode 1 selects "mode_1".
            _modeStates.ToState($"mode_{mode}");
        }

        public Task ShowWinnerAsync(CancellationToken token)
            => _itemStates.ToStateAsync("inround_anim", token);

        public void ShowWinner()
            => _itemStates.ToState("inround_anim");

        public void ClearWinner()
        {
            _placeText.SetText(string.Empty);
            _placeSuffix.SetText(string.Empty);
            ClearAvatar();
            _badgeView.SetBadge(null);

            // Place texts, avatar and badge are reset before the state switch. The user name and
            // reward text are left as they are.
            _itemStates.ToState("bcs");
        }

        public void SetReward(int? amount, bool animated)
        {
            // A null amount clears the reward text. A value is shown comma-separated.
            var rewardText = amount.HasValue ? amount.Value.ToCommaSeparatedString() : string.Empty;
            _rewardText.SetText(rewardText);

            if (animated)
            {
                // Going through "static" before "update" means the reward holder always enters
                // "update" from the same state.
                _rewardStates.ToState("static");
                _rewardStates.ToState("update");
            }
        }

        public void SetMaxMode(int mode)
            => _maxModeStates.ToState($"user_active_modes_{mode}");

        public void SetBadgeView(IBadgeView badgeView)
        {
            _badgeView = badgeView;
            // The badge is scaled to cover the placeholder's bounds before it is added with the
            // fixed draw order.
            badgeView.Scale(_photoPlaceholder.BoundingRect.Size(), StretchMode.Cover);
            _photoPlaceholder.AddChildWithDrawOrder(badgeView, BadgeDrawOrder);
        }


        private void SetAvatar(IUserAvatarView avatarView)
        {
            // Any previous avatar is destroyed first, so only the newest one stays under the
            // placeholder.
            ClearAvatar();
            _avatarView = avatarView;

            avatarView.Content.TransformModel.Position =
                _photoPlaceholder.BoundingRect.Position();

            _photoPlaceholder.AddChild(avatarView);
        }

        private void ClearAvatar()
        {
            // There is nothing to remove when no avatar is set, for example when ClearWinner runs
            // on an empty slot.
            if (!AvatarActive)
            {
                return;
            }

            // DestroyPeer removes the old avatar for good. _avatarView is then reset to null, so a
            // later clear does nothing.
            _photoPlaceholder.RemoveChild(_avatarView, ComponentRemoveMode.DestroyPeer);
            _avatarView = null;
        }

        private static string GetPatternName(int patternNumber)
        {
            // Any number other than 0 or 1, including negative ones, yields "Full House".
            switch (patternNumber)
            {
                case 0:  return "One Line";
                case 1:  return "Two Line";
                default: return "Full House";
            }
        }
    }
}
