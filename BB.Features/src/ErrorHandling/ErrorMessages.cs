/*
 * Holds the fixed user-facing error texts that ErrorMessageProvider returns for recognised codes;
 * the class has no logic. Most texts are const.
 * PaymentFlowAppleSubscriptionTransactionBelongsToAnotherUserError and TournamentClosedError are
 * static readonly and join two sentences with StringConstants.NewLine.
 */
using BB.Utils;
namespace BB.Features.ErrorHandling
{
    public static class ErrorMessages
    {
        /// <summary>
        /// A const string is copied into each assembly that reads it when that assembly is
        /// compiled. After you edit any const text here, rebuild the assemblies that use it, or
        /// they keep showing the old text.
        /// </summary>
        public const string FacebookLoginError = "It looks like you've been logged out of Facebook. Please try logging back in to rejoin the action!";

        public const string OneConnectLoginError = "It looks like you've been logged out. Please try logging back in to rejoin the action!";

        public const string ConnectionProblem = "We apologize, but the game is unable to startup due to problems connecting with our server. Please double check that WIFI is enabled and working properly and try again. If the problem continues please contact Customer Support.";

        public const string Maintenance = "We apologize, but our game is under maintenance and is currently unavailable. Please check back later. If the problem continues please contact Customer Service.";

        /// <summary>
        /// The provider returns this for code 7000; the text is a reminder for developers, not copy
        /// meant for players.
        /// </summary>
        public const string TestInAppOrMockServicesEnabled = "Test In-App Purchases and/or Mock services are enabled, remember to set them to false before to release the app.";

        /// <summary>
        /// The escaped quotes put literal double quotes around Continue in the displayed text.
        /// </summary>
        public const string IssuesAccessingAccount = "We've experienced issues accessing your account. Please press \"Continue\" to try again.";

        public const string NewContent = "We've experienced issues accessing your account. Please press \"Continue\" to try again.";

        /// <summary>
        /// This is the catch-all text. The provider returns it for several specific codes and for
        /// any code whose language lookup is missing or ten characters or shorter.
        /// </summary>
        public const string MiscError = "An error has occurred and we are working to resolve the issue as soon as possible! We apologize for the inconvenience. Please try again later!";

        public const string SfsMessageBadDataError = "Oops! We can't retrieve your Round results. Click Continue to go to the Lobby. Sorry!";

        /// <summary>
        /// More than one provider branch returns this text, including the one for code 50010.
        /// </summary>
        public const string RemoteResourceLoadingError = "There was a problem loading the resources. Please make sure that you are connected to the internet and try again...";

        public const string DynamicConfigLoadingError = "An error has occurred. Please make sure that you are connected to the internet and try again...";

        public const string TournamentOutOfRoundsError = "Sorry, you are out of free Daily Tournament Rounds! Please return to the lobby to purchase more rounds.";

        /// <summary>
        /// This value is built when the class is initialized, not at compile time, so readers get
        /// the value from this assembly's current build.
        /// </summary>
        public static readonly string PaymentFlowAppleSubscriptionTransactionBelongsToAnotherUserError = "There is already an active subscription attached to this Apple account." + StringConstants.NewLine + "Please disable the previous subscription to continue!";

        public static readonly string TournamentClosedError = "Sorry, the Tournament has ended." + StringConstants.NewLine + "Please exit the room and wait for the next Tournament to begin.";

        public const string InternalServerError = "Looks like there's a problem communicating with the server. Please try logging back in to rejoin the action!";
        
        public const string DailyBonusWheelError = "There was a problem with your spin. Please try again.";

        public const string DailyBonusProposeToBuyWheelPopupError = "This offer is no longer available.";

        public const string DailyBonusPrsMaintenanceError = "Hmm... looks like there was a problem loading your Daily Bonus Wheel. Please try again later.";

        public const string AccontAlreadyRegisteredError = "This user is already registered with Bingo Blitz and can't be merged with additional accounts.";
        
        public const string GiftReceiveLimitError = "User is limited to receiving gifts.";

        public const string JokerExpiredError = "Sorry, your Golden Blitzy has already expired.";

        public const string RelationsAcceptFriendLimitExceededError = "You cannot accept anymore friend requests. You have reached the maximum amount of friends.";
        
        public const string RelationsInviteFriendLimitExceededError = "Your request cannot be sent. You have reached the maximum amount of friends.";
        
        public const string RelationsUnfriendFirstError = "User has already accepted your request, you will need to unfriend him to remove from list of friends.";
    }
}
