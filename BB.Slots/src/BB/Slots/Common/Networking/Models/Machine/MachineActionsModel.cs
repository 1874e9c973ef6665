/*
 * Collects the actions returned for a machine: a general Actions array, a list of pending-event
 * actions, and one named ActionModel slot for each action kind. Each Has property checks only that
 * its slot is non-null, so a present slot's inner payload may still be null. IsEmpty looks only at
 * Actions, so a model with filled named slots but no Actions entries still counts as empty.
 */
using BB.Utils;

namespace BB.Slots.Common.Networking.Models.Machine
{
    public class MachineActionsModel
    {
        public ActionModel[] Actions;
        public ActionModel BigWinPopupAction;
        public ActionModel BigWinWheelsPopupAction;
        public ActionModel BigWinWheelAction;
        public ActionModel ProgressiveJackpotsAction;
        public ActionModel PersonalProgressiveAction;
        public ActionModel PersonalProgressiveV2Action;
        public ActionModel ProgressionRewardsAction;
        public ActionModel AnticipationAction;
        public ActionModel[] PendingEventActions;
        public ActionModel BragInfoAction;
        public ActionModel JackpotsV2;

        public bool IsEmpty => Actions.IsNullOrEmpty();
        public bool HasBigWinPopupAction => BigWinPopupAction != null;
        public bool HasBigWinWheelsPopupAction => BigWinWheelsPopupAction != null;
        public bool HasBigWinWheelAction => BigWinWheelAction != null;
        public bool HasProgressiveJackpotsAction => ProgressiveJackpotsAction != null;
        public bool HasPersonalProgressiveAction => PersonalProgressiveAction != null;
        public bool HasPersonalProgressiveV2Action => PersonalProgressiveV2Action != null;
        public bool HasProgressionRewardsAction => ProgressionRewardsAction != null;
        public bool HasAnticipationAction => AnticipationAction != null;
        /// <summary>
        /// Unlike the single-slot checks, this treats an empty array the same as null.
        /// </summary>
        public bool HasPendingEventActions => !PendingEventActions.IsNullOrEmpty();
        public bool HasBragInfoActions => BragInfoAction != null;
        public bool HasJackpotsV2 => JackpotsV2 != null;
    }
}
