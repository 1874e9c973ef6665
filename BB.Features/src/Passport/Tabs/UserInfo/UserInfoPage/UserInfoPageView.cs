/*
 * Page view for the passport's user-info tab, built from a scene resource: it looks up its text,
 * progress, button and placeholder nodes, exposes fluent With methods that write values into them,
 * and turns button clicks into its own events. The avatar, flag and dauber slots each hold one
 * child view; setting a new one first detaches the old one from its placeholder and leaves
 * disposing it to the caller. Counts are shown through ToCommaSeparatedString, and most of them
 * get an '@' prefix.
 */
using System;
using BB.Assets;
using BB.Features.Passport.Elements.Daubers;
using BB.Features.Passport.Elements.Flags;
using BB.Features.User.Avatar.Views;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;
using ContentSystem.Scenes;
using BB.MonosyneExt;

namespace BB.Features.Passport.Tabs.UserInfo.UserInfoPage
{
    [SceneResourceAttribute("external/features/passport/passport", "page_info.object")]
        public class UserInfoPageView : UiControl, IUserInfoPageView
    {
        /// <summary>
        /// Child views currently in the three placeholders; each stays null until its With method
        /// first runs.
        /// </summary>
        private IUserAvatarView _userAvatarView;
        private IDauberView _dauberView;
        private IFlagView _flagView;

        #region Scene
        private BitmapTextNode _member_num;
        private BitmapTextNode _dailycoins_num;
        private BitmapTextNode _dailycredits_num;
        private BitmapTextNode _achievements_num;
        private BitmapTextNode _cards_num;
        private BitmapTextNode _total_num;
        private BitmapTextNode _stamp_num;
        private TtfTextNode _stars_num;
        private ProgressBarNode _progress;
        private ControlNode _tt_info_placeholder;
        private ButtonNode _info_btn;
        private BitmapTextNode _xp_num;
        private ButtonNode _flag_button;
        private ButtonNode _dauber_button;
        private ButtonNode _fb_connect_btn;
        private TtfTextNode _player_name;
        private ButtonNode _avatar_button;
        private NinePatchNode _progress_fill;
        private ContainerNode _flag_placeholder;
        private ContainerNode _dauber_placeholder;
        private ContainerNode _avatar_placeholder;
        #endregion

        /// <summary>
        /// Each event starts with an empty handler, so raising it needs no null check even when
        /// nothing is subscribed.
        /// </summary>
        public event Action AvatarClicked = () => { };
        public event Action FlagClicked = () => { };
        public event Action DauberClicked = () => { };
        public event Action JoinFacebookClicked = () => { };
        public event Action<ContainerNode> ExperienceInfoClicked = a => { };

        public UserInfoPageView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // These subscriptions use button fields filled by InitializeComponents, so the base
            // constructor must already have filled them by the time this body runs.
            _avatar_button.Clicked += () => AvatarClicked();
            _flag_button.Clicked += () => FlagClicked();
            _dauber_button.Clicked += () => DauberClicked();
            // The info click passes the tooltip placeholder so the listener can anchor the tooltip
            // there.
            _info_btn.Clicked += () => ExperienceInfoClicked(_tt_info_placeholder);
            _fb_connect_btn.Clicked += () => JoinFacebookClicked();

            // The Facebook button stays hidden unless WithJoinFacebook is called.
            _fb_connect_btn.Hidden = true;
        }

        public IUserInfoPageView WithName(string name)
        {
            // The page controller shortens the name with CutAndAddDotsIfNeeded before passing it
            // here.
            _player_name.SetText(name);
            return this;
        }

        public IUserInfoPageView WithAvatar(Func<Size, IUserAvatarView> userAvatarViewFactory)
        {
            // The previous avatar view is removed with ClearAsync before the factory runs, so a
            // factory that disposes it, as the page controller's does, disposes a view that is
            // already detached.
            _avatar_placeholder.RemoveChild(_userAvatarView, ComponentRemoveMode.ClearAsync);
            // The factory receives the placeholder's size so the new view is built to fit the
            // slot.
            _userAvatarView = userAvatarViewFactory(_avatar_placeholder.BoundingRect.Size());
            _avatar_placeholder.AddChild(_userAvatarView);
            return this;
        }

        public IUserInfoPageView WithFlag(IFlagView flagView)
        {
            // Unlike the avatar and dauber, the flag arrives already built, so it is fitted into
            // the placeholder with uniform scaling instead of being sized by a factory.
            _flag_placeholder.RemoveChild(_flagView, ComponentRemoveMode.ClearAsync);
            _flagView = flagView;
            _flag_placeholder.AddWithScaling(_flagView, StretchMode.UniformScale);
            return this;
        }

        /// <summary>
        /// Follows the same replace cycle as WithAvatar, sized by the dauber placeholder.
        /// </summary>
        public IUserInfoPageView WithDauber(Func<Size, IDauberView> dauberViewFactory)
        {
            _dauber_placeholder.RemoveChild(_dauberView, ComponentRemoveMode.ClearAsync);
            _dauberView = dauberViewFactory(_dauber_placeholder.BoundingRect.Size());
            _dauber_placeholder.AddChild(_dauberView);
            return this;
        }

        public IUserInfoPageView WithLevel(long level)
        {
            _xp_num.SetText(level.ToCommaSeparatedString());
            return this;
        }

        /// <summary>
        /// The progress bar uses the same pair the tooltip shows: needed as the maximum and
        /// completed as the current value.
        /// </summary>
        public IUserInfoPageView WithExperience(long completed, long needed)
        {
            _progress.Numeric.Max = needed;
            _progress.Numeric.Value = completed;

            return this;
        }

        public IUserInfoPageView WithStars(long stars)
        {
            // Stars use a TTF text node and, unlike the other counts, get no '@' prefix.
            _stars_num.SetText(stars.ToCommaSeparatedString());
            return this;
        }
        
        public IUserInfoPageView WithStamps(long stamps)
        {
            _stamp_num.SetText("@" + stamps.ToCommaSeparatedString());
            return this;
        }
        
        public IUserInfoPageView WithTotalBingos(int bingos)
        {
            _total_num.SetText("@" + bingos.ToCommaSeparatedString());
            return this;
        }
        
        public IUserInfoPageView WithCardsPlayed(int cards)
        {
            _cards_num.SetText("@" + cards.ToCommaSeparatedString());
            return this;
        }
        
        public IUserInfoPageView WithDailyCoins(long coins)
        {
            _dailycoins_num.SetText("@" + coins.ToCommaSeparatedString());
            return this;
        }
        
        public IUserInfoPageView WithDailyCredits(long credits)
        {
            _dailycredits_num.SetText("@" + credits.ToCommaSeparatedString());
            return this;
        }
        
        public IUserInfoPageView WithAchievments(int achievments)
        {
            _achievements_num.SetText("@" + achievments.ToCommaSeparatedString());
            return this;
        }

        /// <summary>
        /// Only ever unhides the button; nothing in this view hides it again after construction.
        /// </summary>
        public IUserInfoPageView WithJoinFacebook()
        {
            _fb_connect_btn.Hidden = false;
            return this;
        }

        /// <summary>
        /// Formats the date with the current culture as '@' followed by the abbreviated month, a
        /// two-digit day, a comma and a four-digit year.
        /// </summary>
        public IUserInfoPageView WithMemberSince(DateTime date)
        {
            _member_num.SetText($"@{date:MMM dd, yyyy}");
            return this;
        }

        /// <summary>
        /// Swaps the view model on the avatar view in place; before WithAvatar has run there is no
        /// view and the call does nothing.
        /// </summary>
        public void ChangeAvatar(UserAvatarViewModel userAvatarModel)
        {
            if (_userAvatarView != null)
            {
                _userAvatarView.ViewModel = userAvatarModel;
            }
        }

        #region Private Methods
        private void Info_btn_Up()
        {
            _info_btn.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Info_btn_Up_Async()
        {
            return SendEventAsync(_info_btn, "up");
        }

        private void Flag_button_Up()
        {
            _flag_button.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Flag_button_Up_Async()
        {
            return SendEventAsync(_flag_button, "up");
        }

        private void Dauber_button_Up()
        {
            _dauber_button.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Dauber_button_Up_Async()
        {
            return SendEventAsync(_dauber_button, "up");
        }

        private void Fb_connect_btn_Up()
        {
            _fb_connect_btn.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Fb_connect_btn_Up_Async()
        {
            return SendEventAsync(_fb_connect_btn, "up");
        }

        private void Avatar_button_Up()
        {
            _avatar_button.StateMachine.SendEvent("up");
        }

        private System.Threading.Tasks.Task Avatar_button_Up_Async()
        {
            return SendEventAsync(_avatar_button, "up");
        }
        #endregion

        #region Container
        /// <summary>
        /// Looks up every scene node by id; the progress fill and the three placeholders are
        /// searched under their parent nodes, so those parents must be found first. The base
        /// initializer runs only after all the fields are set.
        /// </summary>
        protected override void InitializeComponents()
        {
            #region scene
            _member_num = _rootNode.FindById<BitmapTextNode>("member_num");
            _dailycoins_num = _rootNode.FindById<BitmapTextNode>("dailycoins_num");
            _dailycredits_num = _rootNode.FindById<BitmapTextNode>("dailycredits_num");
            _achievements_num = _rootNode.FindById<BitmapTextNode>("achievements_num");
            _cards_num = _rootNode.FindById<BitmapTextNode>("cards_num");
            _total_num = _rootNode.FindById<BitmapTextNode>("total_num");
            _stamp_num = _rootNode.FindById<BitmapTextNode>("stamp_num");
            _stars_num = _rootNode.FindById<TtfTextNode>("stars_num");
            _progress = _rootNode.FindById<ProgressBarNode>("progress");
            _tt_info_placeholder = _rootNode.FindById<ControlNode>("tt_info_placeholder");
            _info_btn = _rootNode.FindById<ButtonNode>("info_btn");
            _xp_num = _rootNode.FindById<BitmapTextNode>("xp_num");
            _flag_button = _rootNode.FindById<ButtonNode>("flag_button");
            _dauber_button = _rootNode.FindById<ButtonNode>("dauber_button");
            _fb_connect_btn = _rootNode.FindById<ButtonNode>("fb_connect_btn");
            _player_name = _rootNode.FindById<TtfTextNode>("player_name");
            _avatar_button = _rootNode.FindById<ButtonNode>("avatar_button");
            _progress_fill = _progress.FindById<NinePatchNode>("progress_fill");
            _flag_placeholder = _flag_button.FindById<ContainerNode>("flag_placeholder");
            _dauber_placeholder = _dauber_button.FindById<ContainerNode>("dauber_placeholder");
            _avatar_placeholder = _avatar_button.FindById<ContainerNode>("avatar_placeholder");
            #endregion

            base.InitializeComponents();
        }

        #endregion
    }
}
