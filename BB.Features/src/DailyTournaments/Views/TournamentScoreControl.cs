/*
 * Shows a tournament score and rank panel with an icon for the score type. SetScore sets the
 * icon's state machine to coin or credit, or hides the icon for any other type, and then writes
 * both numbers. TournamentResultPopup hosts this control and forwards its score updates to it.
 */
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.MonosyneExt;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using PackageAttributes;
using System.Threading.Tasks;

namespace BB.Features.DailyTournaments.Views
{
    [SceneResource("builtin/features/tournaments/start", "score.object")]
    public class TournamentScoreControl : UiControl, ITournamentScoreControl
    {
        private ControlNode _rewards;
        private BitmapTextNode _amount_score;
        private BitmapTextNode _amount_rank;
        private BitmapTextNode _tf_score;
        private BitmapTextNode _tf_rank;

        public TournamentScoreControl(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
        }
        
        /// <summary>
        /// Visibility is reset to true on each call, so an icon hidden by an earlier call with
        /// another reward type shows again for Coins or Credits.
        /// </summary>
        public void SetScore(RewardType scoreType, int score, int rank)
        {
            _rewards.Visible = true;

            switch (scoreType)
            {
                case RewardType.Coins:
                    Rewards_Coin();
                    break;
                case RewardType.Credits:
                    Rewards_Credit();
                    break;
                // For reward types other than Coins and Credits, the icon is hidden and its state
                // machine gets no event.
                default:
                    _rewards.Visible = false;
                    break;
            }

            // The score uses thousands separators while the rank is plain. For example, 12345
            // shows as "12,345" and rank 1500 shows as "1500".
            _amount_score.SetText(score.ToCommaSeparatedString());
            _amount_rank.SetText(rank.ToString());
        }

        #region node controls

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
        #endregion

        protected override void InitializeComponents()
        {
            _rewards = _rootNode.FindById<ControlNode>("rewards");
            _amount_score = _rootNode.FindById<BitmapTextNode>("amount_score");
            _amount_rank = _rootNode.FindById<BitmapTextNode>("amount_rank");
            _tf_score = _rootNode.FindById<BitmapTextNode>("tf_score");
            _tf_rank = _rootNode.FindById<BitmapTextNode>("tf_rank");

            base.InitializeComponents();
        }
    }
}
