/*
 * Drives one winner slot of a tournament display: the placement art, an avatar, a name, and a
 * reward amount with a currency icon. InitializeComponents finds the child nodes, and the
 * constructor then adds an avatar view and fills in placeholder content. Callers pick the
 * placement with AsGold, AsSilver or AsBronze, which return the control for chaining, and then set
 * the name, avatar and reward. Each change of placement or icon is an event sent to the state
 * machine of winners_asset or rewards.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Communication.StaticData;
using BB.Features.Models.Rewards;
using BB.Features.User.Avatar;
using BB.Features.User.Avatar.Models;
using BB.Features.User.Avatar.Views;
using BB.MonosyneExt;
using Monosyne;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Fsm;
using Monosyne.Scene.V3;
using PackageAttributes;

namespace BB.Features.DailyTournaments.Views
{
    /// <summary>
    /// Binds the control to the winners.object resource in the tournaments start package, whose
    /// node tree must contain every id looked up in InitializeComponents.
    /// </summary>
    [SceneResource(package: "builtin/features/tournaments/start", resource: "winners.object")]
    public class TournamentWinnerControl : UiControl, ITournamentWinnerControl
    {
        private readonly IUserAvatarView _avatarView;

        private ControlNode _winners_asset;
        private ControlNode _rewards;
        private ContainerNode _frame_placeholder;
        private BitmapTextNode _tf_num;
        private TtfTextNode _text_name;

        public TournamentWinnerControl(ContainerNode rootNode, IHierarchicContentManager contentManager, IUserAvatarViewFactory avatarViewFactory, IUserAvatarViewModelFactory avatarViewModelFactory)
            : base(rootNode, contentManager)
        {
            // Sizes the avatar view to the placeholder's bounds. Only InitializeComponents assigns
            // _frame_placeholder, so that lookup must already have run by this point.
            _avatarView = avatarViewFactory.Create(_frame_placeholder.BoundingRect.Size());
            _frame_placeholder.AddChild(_avatarView);

            // Default content shown until real winner data is set: a stub avatar, the localized
            // no_participants text and a zero reward.
            SetAvatar(avatarViewModelFactory.Create(UserAvatarModel.Stub));
            SetName(LanguageManager.GetText("no_participants"));
            SetReward(0, RewardType.Undefined);
        }
        
        public ITournamentWinnerControl AsBronze()
        {
            Winners_asset_3rd();
            return this;
        }

        public ITournamentWinnerControl AsSilver()
        {
            Winners_asset_2nd();
            return this;
        }

        public ITournamentWinnerControl AsGold()
        {
            Winners_asset_1st();
            return this;
        }

        public void SetName(string name)
        {
            _text_name.SetText(name);
        }

        public void SetAvatar(UserAvatarViewModel model)
        {
            _avatarView.ViewModel = model;
        }

        /// <summary>
        /// Any type other than Coins, including the Undefined passed by the constructor, shows the
        /// credit icon; for example, SetReward(0, RewardType.Undefined) shows 0 with the credit
        /// icon.
        /// </summary>
        public void SetReward(long amount, RewardType type)
        {
            _tf_num.SetText(amount.ToString());
            
            if (type == RewardType.Coins)
                Rewards_Coin();
            else
                Rewards_Credit();
        }

        private void Winners_asset_1st()
        {
            _winners_asset.StateMachine.SendEvent("1st");
        }

        private Task Winners_asset_1st_Async() 
        {
            return SendEventAsync(_winners_asset, "1st");
        }

        private void Winners_asset_2nd()
        {
            _winners_asset.StateMachine.SendEvent("2nd");
        }

        private Task Winners_asset_2nd_Async() 
        {
            return SendEventAsync(_winners_asset, "2nd");
        }

        private void Winners_asset_3rd()
        {
            _winners_asset.StateMachine.SendEvent("3rd");
        }

        private Task Winners_asset_3rd_Async() 
        {
            return SendEventAsync(_winners_asset, "3rd");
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

        protected override void InitializeComponents() 
		{
			_winners_asset = _rootNode.FindById<ControlNode>("winners_asset");
			// These nodes are searched under winners_asset rather than the root, so they must be
			// its descendants. The base initialization runs only after all fields are set.
			_rewards = _winners_asset.FindById<ControlNode>("rewards");
			_frame_placeholder = _winners_asset.FindById<ContainerNode>("frame_placeholder");
			_tf_num = _winners_asset.FindById<BitmapTextNode>("tf_num");
			_text_name = _winners_asset.FindById<TtfTextNode>("text_name");

			base.InitializeComponents();
		}
    }
}
