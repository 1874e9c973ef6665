/*
 * Wraps an avatar view in a scene loaded from a built-in resource and overlays social, level and
 * online indicators on it. SetAvatar must be called once to place the avatar in the placeholder
 * node. After that, each ViewModel assignment forwards the model to the avatar and drives each
 * indicator's state machine from the model's social indication. The indicators are then rescaled
 * from the placeholder's authored size to its current size, so they stay in proportion with the
 * avatar.
 */
namespace BB.Features.User.Avatar.Views
{
    using System;
    using BB.Assets;
    using PackageAttributes;
    using Monosyne;
    using Monosyne.Content;
    using Monosyne.Fsm;
    using MonosyneExt;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Layout;


    [SceneResource(Uri, Object)]
    public class UserAvatarSocialIndicationView : UiControl, IUserAvatarSocialIndicationView
    {
        private const string Uri = "builtin/features/user_avatar";
        private const string Object = "indication.object";

        /// <summary>
        /// Placeholder size as authored in the scene, captured before SetAvatar resizes the
        /// placeholder. It is the reference size for indicator scaling.
        /// </summary>
        private readonly Size _avatarOriginalSize;

        private IUserAvatarView _avatar;

        private LinearLayoutGroupNode _avatar_icon;
        private ControlNode          _online_icon;
        private ControlNode          _level_icon;
        private ControlNode          _social_icon;
        private ControlNode          _avatar_ph;
        private ControlNode          _online;
        private ContainerNode        _level_icon_bounds;
        private SpriteNode           _social_icon_bounds;
        private SpriteNode           _online_icon_bounds;
        private BitmapTextNode       _num_level;

        public UserAvatarSocialIndicationView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // _avatar_ph is assigned only in InitializeComponents, so this line needs that method
            // to have run during the base constructor.
            _avatarOriginalSize = _avatar_ph.BoundingRect.Size();
        }

        /// <summary>
        /// Forwards to the wrapped avatar, so handlers can be added or removed only after
        /// SetAvatar.
        /// </summary>
        public event Action Loaded
        {
            add => _avatar.Loaded += value;
            remove => _avatar.Loaded -= value;
        }

        public UserAvatarViewModel ViewModel
        {
            set
            {
                // With no avatar set, the indicators are still updated, but the model is not kept
                // for a later SetAvatar.
                if (_avatar != null)
                {
                    _avatar.ViewModel = value;
                }
                UpdateIndications(value);
            }
        }

        /// <summary>
        /// Only one avatar may be set. The placeholder bounds are replaced with size, which later
        /// drives ScaleIndications.
        /// </summary>
        public void SetAvatar(IUserAvatarView avatar, Size size)
        {
            if (_avatar != null)
            {
                throw new InvalidOperationException("avatar is already set");
            }

            _avatar = avatar;
            _avatar_ph.BoundingRect = new Rectangle(size);
            _avatar_ph.AddChild(avatar);
        }

        /// <summary>
        /// model and its SocialIndication must be non-null. Indicator states are set first, then
        /// scaled against the current placeholder size.
        /// </summary>
        private void UpdateIndications(UserAvatarViewModel model)
        {
            var indication = model.SocialIndication;
            SetSocial(indication);
            SetLevel(indication);
            SetOnline(indication);
            ScaleIndications(_avatarOriginalSize, _avatar_ph.BoundingRect.Size());
        }

        private void SetSocial(SocialIndicationViewModel indication)
        {
            // The BB-user flag takes priority over the generic social flag. A flag that is absent
            // or false falls through to the next check, and the icon hides when neither flag is
            // true.
            if (indication.TryGetBbIndication(out var isBbUser) && isBbUser)
            {
                Social_icon_Bb();
            }
            else if (indication.TryGetSocial(out var isSocial) && isSocial)
            {
                Social_icon_Show();
            }
            else
            {
                Social_icon_Hide();
            }
        }

        private void SetLevel(SocialIndicationViewModel indication)
        {
            // The level text is set before the show event, so the icon appears with its current
            // value.
            if (indication.TryGetLevel(out var level))
            {
                _num_level.SetText(level.ToString());
                Level_icon_Show();
            }
            else
            {
                Level_icon_Hide();
            }
        }

        private void SetOnline(SocialIndicationViewModel indication)
        {
            // Three outcomes: no status hides the icon; otherwise the icon is shown and its inner
            // node switches to online or offline.
            if (!indication.TryGetOnlineStatus(out var isOnline))
            {
                Online_icon_Hide();
                return;
            }

            Online_icon_Show();
            if (isOnline)
            {
                Online_Online();
            }
            else
            {
                Online_Offline();
            }
        }

        /// <summary>
        /// The scale is the smaller real side divided by the original height, applied to both axes.
        /// The original width is not used. Example: an original of 100x100 with the placeholder set
        /// to 80x120 gives 80 / 100 = 0.8.
        /// </summary>
        private void ScaleIndications(Size originalSize, Size realSize)
        {
            var realMinSide  = Math.Min(realSize.Height, realSize.Width);
            var originalSide = originalSize.Height;

            var scaleValue = realMinSide / (float)originalSide;
            var scale      = new Vector2D(scaleValue, scaleValue);

            ScaleIndications(scale);
        }

        private void ScaleIndications(Vector2D scale)
        {
            _social_icon_bounds.Scale(scale);
            // Offsets the social icon vertically by its bounding height times (1 - scale). A
            // height of 40 at scale 0.8 gives an offset of 8.
            _social_icon_bounds.TransformModel.Position = new Vector2D(0, _social_icon_bounds.BoundingRect.Height *
                                                                          (1 - scale.Y));

            // The level icon is scaled but not repositioned.
            _level_icon_bounds.Scale(scale);

            _online_icon_bounds.Scale(scale);
            // Offsets the online icon by half of (1 - scale) times its width and height. A 20x20
            // icon at scale 0.8 gets an offset of (2, 2).
            _online_icon_bounds.TransformModel.Position = new Vector2D(_online_icon_bounds.BoundingRect.Width *
                                                                       (1 - scale.X) / 2,
                _online_icon_bounds.BoundingRect.Height * (1 - scale.Y) / 2);
        }

        #region States

        /// <summary>
        /// Each helper sends a named event to one child node's state machine, either immediately or
        /// through SendEventAsync.
        /// </summary>
        private void Online_icon_Hide() =>
            _online_icon.StateMachine.SendEvent("hide");

        private System.Threading.Tasks.Task Online_icon_Hide_Async() =>
            SendEventAsync(_online_icon, "hide");

        private void Online_icon_Show() =>
            _online_icon.StateMachine.SendEvent("show");

        private System.Threading.Tasks.Task Online_icon_Show_Async() =>
            SendEventAsync(_online_icon, "show");

        private void Online_Offline() =>
            _online.StateMachine.SendEvent("offline");

        private System.Threading.Tasks.Task Online_Offline_Async() =>
            SendEventAsync(_online, "offline");

        private void Online_Online() =>
            _online.StateMachine.SendEvent("online");

        private System.Threading.Tasks.Task Online_Online_Async() =>
            SendEventAsync(_online, "online");

        private void Level_icon_Hide() =>
            _level_icon.StateMachine.SendEvent("hide");

        private System.Threading.Tasks.Task Level_icon_Hide_Async() =>
            SendEventAsync(_level_icon, "hide");

        private void Level_icon_Show() =>
            _level_icon.StateMachine.SendEvent("show");

        private System.Threading.Tasks.Task Level_icon_Show_Async() =>
            SendEventAsync(_level_icon, "show");

        private void Social_icon_Hide() =>
            _social_icon.StateMachine.SendEvent("hide");

        private System.Threading.Tasks.Task Social_icon_Hide_Async() =>
            SendEventAsync(_social_icon, "hide");

        private void Social_icon_Show() =>
            _social_icon.StateMachine.SendEvent("show");

        private System.Threading.Tasks.Task Social_icon_Show_Async() =>
            SendEventAsync(_social_icon, "show");

        private void Social_icon_Bb() =>
            _social_icon.StateMachine.SendEvent("bb");

        private System.Threading.Tasks.Task Social_icon_Bb_Async() =>
            SendEventAsync(_social_icon, "bb");

        #endregion


        /// <summary>
        /// Nodes are resolved in dependency order, because each lookup searches inside a node found
        /// earlier. Reordering these lines would search through fields that are still null. Base
        /// initialization runs last, once every field is set.
        /// </summary>
        protected override void InitializeComponents()
        {
            _avatar_icon         = _rootNode.FindById<LinearLayoutGroupNode>("avatar_icon");
            _online_icon         = _rootNode.FindById<ControlNode>("online_icon");
            _level_icon          = _rootNode.FindById<ControlNode>("level_icon");
            _social_icon         = _rootNode.FindById<ControlNode>("social_icon");
            _avatar_ph           = _avatar_icon.FindById<ControlNode>("avatar_ph");
            _online              = _online_icon.FindById<ControlNode>("online");
            _level_icon_bounds   = _level_icon.FindById<ContainerNode>("level_icon_bounds");
            _social_icon_bounds  = _social_icon.FindById<SpriteNode>("social_icon_bounds");
            _online_icon_bounds  = _online.FindById<SpriteNode>("online_icon_bounds");
            _num_level           = _level_icon_bounds.FindById<BitmapTextNode>("num_level");

            base.InitializeComponents();
        }
    }
}
