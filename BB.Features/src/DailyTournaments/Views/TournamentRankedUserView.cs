/*
 * Renders one row of the tournament ranking table: rank, name, score, win amount, avatar, country
 * flag and reward icons. The constructor builds the avatar once and takes ItemSize from the scene
 * root. SetData fills everything else and can be called again on the same view with a different
 * user. Backgrounds and icons are chosen by sending named events to the nodes' state machines.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.DailyTournaments.Models;
using BB.Features.Inventory.UserInfo.Country;
using BB.Features.Models.Rewards;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.MVC;
using Monosyne.Renderers;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.DailyTournaments.Views
{
    [SceneResource("builtin/features/tournaments/rankings", "player_template.object")]
    public class TournamentRankedUserView : ScrollSceneItem, IDataView<TournamentUserViewModel>
    {
        private readonly IFlagViewFactory _flagViewFactory;
        private readonly IUserAvatarView _avatar;

        /// <summary>
        /// The flag currently shown, kept so the next SetData can remove it before adding the new
        /// one.
        /// </summary>
        private AbstractNode _flagView;

        private ControlNode _bg;
        private ControlNode _rewards;
        private ControlNode _rewards_win;
        private ControlNode _flag_placeholder;
        private ControlNode _frame_placeholder;
        private BitmapTextNode _tf_rank;
        private BitmapTextNode _tf_score;
        private BitmapTextNode _tf_win;
        private TtfTextNode _text_name;

        public TournamentRankedUserView(ContainerNode rootNode, IHierarchicContentManager contentManager, IUserAvatarViewFactory avatarViewFactory, IFlagViewFactory flagViewFactory)
            : base(rootNode, contentManager)
        {
            _flagViewFactory = flagViewFactory;

            // The row size is taken from the bounds of the scene root.
            ItemSize = rootNode.BoundingRect.Size();

            // The avatar is created once, sized to its placeholder; SetData only swaps its view
            // model.
            _avatar = avatarViewFactory.Create(_frame_placeholder.BoundingRect.Size());
            _frame_placeholder.AddChild(_avatar);
        }

        /// <summary>
        /// The player's own row is yellow. Other rows alternate by Index parity, so Index 0 and 2
        /// are blue and Index 1 and 3 are dark blue.
        /// </summary>
        public void SetData(TournamentUserViewModel viewModel, int tag = 0)
        {
            if (viewModel.IsMe)
            {
                Bg_Yellow();
            }
            else if (viewModel.Index % 2 == 0)
            {
                Bg_Blue();
            }
            else
            {
                Bg_Darkblue();
            }

            _tf_rank.SetText(viewModel.Model.Rank.ToOrdinal(n => n.ToCommaSeparatedString()));
            _text_name.SetText(viewModel.Model.UserName);
            _tf_score.SetText(viewModel.Model.Score.ToCommaSeparatedString());
            _tf_win.SetText(viewModel.Model.Win.ToCommaSeparatedString());
            _avatar.ViewModel = viewModel.UserAvatar;

            // A view can be filled again, so without this removal flags would stack up in the
            // placeholder.
            if (_flagView != null)
            {
                _flag_placeholder.RemoveChild(_flagView);
            }

            _flagView = _flagViewFactory.Create(viewModel.Model.Flag);
            // The flag is scaled to the placeholder before it is added.
            _flagView.Scale(_flag_placeholder);
            _flag_placeholder.AddChild(_flagView);

            // Made visible first so that a view which earlier had an unknown score type shows the
            // icon again once it is given Coins or Credits.
            _rewards.Visible = true;

            switch (viewModel.ScoreType)
            {
                case RewardType.Coins:
                    Rewards_Coin();
                    break;
                case RewardType.Credits:
                    Rewards_Credit();
                    break;
                default:
                    _rewards.Visible = false;
                    break;
            }

            // Any win type other than Coins shows the credit icon.
            if (viewModel.Model.WinType == RewardType.Coins)
            {
                Rewards_win_Coin();
            }
            else
            {
                Rewards_win_Credit();
            }
        }

        /// <summary>
        /// Each helper from here sends one named event to a node's state machine, and its _Async
        /// twin returns the Task from SendEventAsync for the same event.
        /// </summary>
        private void Bg_Blue()
        {
            _bg.StateMachine.SendEvent("blue");
        }

        private Task Bg_Blue_Async()
        {
            return SendEventAsync(_bg, "blue");
        }

        private void Bg_Darkblue()
        {
            _bg.StateMachine.SendEvent("darkblue");
        }

        private Task Bg_Darkblue_Async()
        {
            return SendEventAsync(_bg, "darkblue");
        }

        private void Bg_Yellow()
        {
            _bg.StateMachine.SendEvent("yellow");
        }

        private Task Bg_Yellow_Async()
        {
            return SendEventAsync(_bg, "yellow");
        }

        private void Rewards_Coin()
        {
            _rewards.StateMachine.SendEvent("coin");
        }

        private Task Rewards_Coin_Async()
        {
            return SendEventAsync(_rewards, "coin");
        }

        private void Rewards_Credit()
        {
            _rewards.StateMachine.SendEvent("credit");
        }

        private Task Rewards_Credit_Async()
        {
            return SendEventAsync(_rewards, "credit");
        }

        private void Rewards_win_Coin()
        {
            _rewards_win.StateMachine.SendEvent("coin");
        }

        private Task Rewards_win_Coin_Async()
        {
            return SendEventAsync(_rewards_win, "coin");
        }

        private void Rewards_win_Credit()
        {
            _rewards_win.StateMachine.SendEvent("credit");
        }

        private Task Rewards_win_Credit_Async()
        {
            return SendEventAsync(_rewards_win, "credit");
        }

        /// <summary>
        /// Resolves the row's nodes by id from its scene root, then lets the base class finish. The
        /// constructor reads _frame_placeholder, so this must have run before that point.
        /// </summary>
        protected override void InitializeComponents()
        {
            _bg = _rootNode.FindById<ControlNode>("bg");
            _rewards = _rootNode.FindById<ControlNode>("rewards");
            _rewards_win = _rootNode.FindById<ControlNode>("rewards_win");
            _flag_placeholder = _rootNode.FindById<ControlNode>("flag_placeholder");
            _frame_placeholder = _rootNode.FindById<ControlNode>("frame_placeholder");
            _tf_rank = _rootNode.FindById<BitmapTextNode>("tf_rank");
            _tf_score = _rootNode.FindById<BitmapTextNode>("tf_score");
            _tf_win = _rootNode.FindById<BitmapTextNode>("tf_win");
            _text_name = _rootNode.FindById<TtfTextNode>("text_name");
            base.InitializeComponents();
        }
    }
}
