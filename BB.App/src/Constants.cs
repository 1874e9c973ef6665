using BB.Features.Tutorial.Steps;

namespace BB.App
{
    /// <summary>
    /// Values the game's map flows share.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The friends tutorial's pending invitations request reports its failures under the
        /// friends centre's error code.
        /// </summary>
        public const int FriendsCenterGetPendingInvitationsOperationType = BB.Features.ErrorHandling.Errors.FriendsCenterGetPendingInvitationsError;

        public static class BingoMap
        {
            public static class FtueTutorialStep
            {
                /// <summary>
                /// The first-time player's tutorial city is finished (its room tutorial's last step).
                /// </summary>
                public const TutorialStepId CityCompleted = TutorialStepId.FtueCatalinaRoomTutorialFinished;
            }
        }
    }
}
