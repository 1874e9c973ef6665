/*
 * Shows the tournament redeem popup with the player's placing and either a reward list to collect
 * or a prompt to play again. Callers chain WithRank and WithRewards, which drive the asset's state
 * machine, the title, the subtitle and the reward area's height. WithRewards also sets the
 * _collect flag, and the collect button reads that flag on each click to raise Collect or Play.
 * Both calls send events to the same redeem asset state machine, so whichever runs last decides
 * the asset's visual state.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.Utils;
using BB.Features.Views.Generic;
using BB.MonosyneExt;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using Monosyne.Scene.V3.Widgets;
using PackageAttributes;

namespace BB.Features.DailyTournaments.Views
{
    [SceneResource("builtin/features/tournaments/redeem", "scene.object")]
    public class TournamentRedeemPopup : PopupWithFrame<Unit>, ITournamentRedeemPopup
    {
        /// <summary>
        /// Rank boundaries used by WithRank: ranks up to 10 get the "win" state, ranks 11 to 1499
        /// get "win_1", and higher ranks get "default". The 1500 value also appears in the subtitle
        /// text.
        /// </summary>
        private const int PlaceAboveThisRankForHstPrize = 10;
        private const int PlaceAboveThisRankForFdtCredits = 1500;
        private const string CongratulationsTitle = "Congratulations!";
        private const string TournamentResultsTitle = "Tournament Results";

        /// <summary>
        /// Sizes captured once in the constructor. ResizeContainer always scales from these values,
        /// so calling WithRewards again does not compound an earlier resize.
        /// </summary>
        private readonly Size _initialRewardsSize;
        private readonly Size _initialRewardsContainerSize;

        /// <summary>
        /// Chooses the click outcome: true raises Collect, false raises Play.
        /// </summary>
        private bool _collect;

        private ControlNode _redeem_asset;
        private ButtonNode _button_collect;
        private LinearLayoutGroupNode _border_stars;
        private TtfTextNode _tf_rank;
        private TtfTextNode _tf_subtitle;
        private SoundNode _mc_sfxButtonSound;
        private ContainerNode _rewards;
        private ContainerNode _rewards_container;
        private ContainerNode _size;

        public event Action Collect;
        public event Action Play;

        public TournamentRedeemPopup(ContainerNode rootNode, IHierarchicContentManager contentManager, IUiFactory uiFactory, IPopupKeyboardSettings keyboardSettings)
            : base(rootNode, contentManager, uiFactory)
        {
            // The events start with no-op handlers, so OnCollectClicked can invoke them with no
            // subscriber and without a null check.
            Collect = () => { };
            Play = () => { };
            HideCloseButton();

            // These node fields are assigned in InitializeComponents, so they must already be
            // resolved when this body runs.
            _initialRewardsSize = _rewards.BoundingRect.Size();
            _initialRewardsContainerSize = _rewards_container.BoundingRect.Size();
            _button_collect.Clicked += OnCollectClicked;

            _button_collect.AddEnterKeyHandlerIf(keyboardSettings.HandleEnterKey);
        }

        public ContainerNode RewardsContainer => _rewards_container;

        public Size RewardsContainerSize => _rewards_container.BoundingRect.Size();

        public Size RewardSize => _size.BoundingRect.Size();

        /// <summary>
        /// Example: rank 10 sends "win", rank 11 sends "win_1", and rank 1500 sends "default". The
        /// rank text is written as an ordinal built from the comma-separated number.
        /// </summary>
        public ITournamentRedeemPopup WithRank(int rank)
        {
            if (rank <= PlaceAboveThisRankForHstPrize)
                Redeem_asset_Win();
            else if (rank > PlaceAboveThisRankForHstPrize && rank < PlaceAboveThisRankForFdtCredits)
                Redeem_asset_Win_1();
            else
                Redeem_asset_Default();

            _tf_rank.SetText(rank.ToOrdinal(v => v.ToCommaSeparatedString()));

            return this;
        }

        /// <summary>
        /// A non-empty array switches the popup to collect mode and stretches the reward area to
        /// fit. A null or empty array switches it to play mode and leaves the reward area's size
        /// unchanged.
        /// </summary>
        public ITournamentRedeemPopup WithRewards(RewardModel[] rewards)
        {
            if (!rewards.IsNullOrEmpty())
            {
                // When any reward is Credits, the popup shows the congratulations wording;
                // otherwise it shows results wording that tells the player how to earn Credits.
                if (rewards.Any(r => r.Type == RewardType.Credits))
                {
                    Title = CongratulationsTitle;
                    _tf_subtitle.SetText("You placed in the Tournament!");
                }
                else
                {
                    Title = TournamentResultsTitle;
                    _tf_subtitle.SetText($"Place in the top {PlaceAboveThisRankForFdtCredits} to win Credits!");
                }

                Button_collect_Up();
                _collect = true;

                // Both containers take their initial height multiplied by the reward count, with
                // the width unchanged. For example, an initial height of 80 and 3 rewards give
                // 240.
                ResizeContainer(_rewards, _initialRewardsSize, rewards.Length);
                ResizeContainer(_rewards_container, _initialRewardsContainerSize, rewards.Length);
            }
            else
            {
                // This "play" event replaces whatever state WithRank sent to the redeem asset if
                // WithRank ran first.
                Redeem_asset_Play();
                Button_collect_Up_1();
                _collect = false;

                Title = TournamentResultsTitle;
                _tf_subtitle.SetText($"Place in the top {PlaceAboveThisRankForHstPrize} to win a prize!");
            }

            return this;
        }

        private void OnCollectClicked()
        {
            if (_collect)
                Collect();
            else
                Play();
        }

        /// <summary>
        /// Keeps the node's current position and only replaces its size.
        /// </summary>
        private static void ResizeContainer(AbstractNode node, Size initialSize, int length)
        {
            node.BoundingRect = new Rectangle(node.BoundingRect.Position(), new Size(initialSize.Width, initialSize.Height * length));
        }

        #region Controls

        private void Redeem_asset_Default()
        {
            _redeem_asset.StateMachine.SendEvent("default");
        }

        private Task Redeem_asset_Default_Async()
        {
            return SendEventAsync(_redeem_asset, "default");
        }
        private void Redeem_asset_Win()
        {
            _redeem_asset.StateMachine.SendEvent("win");
        }

        private Task Redeem_asset_Win_Async()
        {
            return SendEventAsync(_redeem_asset, "win");
        }
        private void Redeem_asset_Win_1()
        {
            _redeem_asset.StateMachine.SendEvent("win_1");
        }

        private Task Redeem_asset_Win_1_Async()
        {
            return SendEventAsync(_redeem_asset, "win_1");
        }
        private void Redeem_asset_Play()
        {
            _redeem_asset.StateMachine.SendEvent("play");
        }

        private Task Redeem_asset_Play_Async()
        {
            return SendEventAsync(_redeem_asset, "play");
        }
        private void Button_collect_Up()
        {
            _button_collect.StateMachine.SendEvent("up");
        }

        private Task Button_collect_Up_Async()
        {
            return SendEventAsync(_button_collect, "up");
        }
        private void Button_collect_Up_1()
        {
            _button_collect.StateMachine.SendEvent("up1");
        }

        private Task Button_collect_Up_1_Async()
        {
            return SendEventAsync(_button_collect, "up1");
        }
        #endregion

        /// <summary>
        /// Looks up each node by id in the scene hierarchy. Nodes under the asset, border or button
        /// are searched within that parent, so ids only need to be unique inside their branch.
        /// </summary>
        protected override void InitializeComponents()
        {
            _redeem_asset = _rootNode.FindById<ControlNode>("redeem_asset");
            _button_collect = _redeem_asset.FindById<ButtonNode>("button_collect");
            _border_stars = _redeem_asset.FindById<LinearLayoutGroupNode>("border_stars");
            _tf_rank = _redeem_asset.FindById<TtfTextNode>("tf_rank");
            _tf_subtitle = _redeem_asset.FindById<TtfTextNode>("tf_subtitle");
            _mc_sfxButtonSound = _button_collect.FindById<SoundNode>("mc_sfxButtonSound");
            _rewards = _border_stars.FindById<ContainerNode>("rewards");
            _rewards_container = _rewards.FindById<ContainerNode>("rewards_container");
            _size = _rewards.FindById<ContainerNode>("size");

            base.InitializeComponents();
        }
    }
}
