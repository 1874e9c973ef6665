/*
 * Carries one server-sent machine action as a flat set of optional payloads: rewards, brag feed
 * posts, big-win popups, jackpots, personal progress and reel anticipation. MachineActionsModel
 * holds these both in an array and in named slots such as BragInfoAction, whose BragInfo field
 * TryGetFeedpostInfo reads.
 */
using BB.Slots.Common.Networking.Models.SpinResult;
using BB.Features.Models.Rewards;
using BB.Features.Feed.Model;

namespace BB.Slots.Common.Networking.Models.Machine
{
    public class ActionModel
    {
        public int PendingEventId;
        public bool HasBigWinWheel;
        public bool HasSuperBonusPopup;
        public object ScatterState;
        public RewardModel[] XpRewards;
        public FeedpostModel[] BragInfo;
        public RewardModel[] ProgressionRewards;
        public BigWinPopupModel BigWinPopup;
        public BigWinPopupModel BigWinWheelsPopup;
        public ProgressiveJackpotWinModel ProgressiveJackpots;
        public PersonalProgressActionModel PersonalProgressive;
        public PersonalProgressV2ActionModel PersonalProgressiveV2;
        public ReelAnticipationModel[] Anticipation;
        public JackpotsV2Model JackpotsV2;
    }
}
