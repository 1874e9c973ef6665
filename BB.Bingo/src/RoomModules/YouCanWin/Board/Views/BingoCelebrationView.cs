/*
 * Shows a popup announcing a bingo winner. SetWinner fills in the avatar, name, credits and mode
 * state, and it records whether the long pattern animation should play. ShowAsync then reads that
 * flag to choose the "long" or "short" popup state, so SetWinner has to run before ShowAsync.
 * HideAsync returns the popup to its "default" state, and ClosePopup completes the popup with no
 * result value.
 */
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Utils.Showing.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.YouCanWin.Board.Views
{
    internal class BingoCelebrationView : Popup<Unit>, IBingoCelebrationView
    {
        private readonly IControlComponentHolder _popupStates;
        private readonly IControlComponentHolder _modeStates;
        private readonly IControlComponentHolder _maxModeStates;
        private readonly ContainerNode _photoPlaceholder;
        private readonly AbstractTextRendererNode _creditText;
        private readonly AbstractTextRendererNode _nameText;
        private readonly AbstractTextRendererNode _bingosLeftText;
        private bool _showPatternAnimation;

        public BingoCelebrationView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _popupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("popup");
            _modeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("user_mode");
            _maxModeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("active_modes_switcher");
            _photoPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("user_photo_placeholder");
            _creditText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("credit_text_tf");
            _nameText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("user_tf");
            // Unlike the other lookups, this one is not verified and may be null. SetBingosLeft
            // therefore uses a null-conditional call and does nothing when the layout has no
            // counter.
            _bingosLeftText = rootNode.FindById<AbstractTextRendererNode>("count_bingo_tf");
        }

        public Size AvatarSize => _photoPlaceholder.BoundingRect.Size();

        public void SetWinner(IContentView avatar, string name, int credits, int mode, bool isCurrentUser, bool showPatternAnimation)
        {
            SetAvatar(avatar);
            var nameText = isCurrentUser ? "You" : GetGuestName(name);
            _nameText.SetText(nameText);
            _creditText.SetText(credits.ToCommaSeparatedString());
            _modeStates.ToState($"mode_{mode}");
            _showPatternAnimation = showPatternAnimation;
        }

        public void SetMaxMode(int mode)
        {
            _maxModeStates.ToState($"user_active_modes_{mode}");
        }

        public void SetBingosLeft(int bingosLeft)
        {
            _bingosLeftText?.SetText(bingosLeft.ToString());
        }

        public Task ShowAsync() =>
            _popupStates.ToStateAsync(_showPatternAnimation ? "long" : "short");

        public void ClosePopup() => DoClose(Unit.Nothing);

        public Task HideAsync() =>
            _popupStates.ToStateAsync("default");

        private void SetAvatar(IContentView avatarView)
        {
            // The avatar is moved to the placeholder's bounding-rect position before it is added
            // as a child. AvatarSize exposes the size of the same rect, so callers can build an
            // avatar that fits.
            avatarView.Content.TransformModel.Position = _photoPlaceholder.BoundingRect.Position();
            _photoPlaceholder.AddChild(avatarView);
        }

        private static string GetGuestName(string name)
        {
            // The pattern is unanchored and allows zero digits. Any name containing "guest_" in
            // any letter case, such as "xGUEST_42" or plain "guest_", becomes "Guest", and all
            // other names pass through unchanged.
            const string pattern = "guest_[0-9]*";
            return !Regex.Match(name, pattern, RegexOptions.IgnoreCase).Success ? name : "Guest";
        }
    }
}
