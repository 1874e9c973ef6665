namespace BB.Features.FtueRound
{
    public class FtueRoundEvents
    {
        /// <summary>
        /// A ball is called and added into the FtueCard cell.
        /// </summary>
        public const string BallCalled = "ballCalled";
        /// <summary>
        /// The correct cell on FtueCard is clicked.
        /// </summary>
        public const string CellDaubed = "cellDaubed";
        /// <summary>
        /// An incorrect cell on FtueCard is clicked.
        /// </summary>
        public const string BadCellDaubed = "badCellDaubed";
        /// <summary>
        /// The bingo button on FtueCard is clicked and validated (5 daubs).
        /// </summary>
        public const string BingoWon = "bingoWon";
        /// <summary>
        /// The bingo button on FtueCard is clicked with the wrong number of daubs.
        /// </summary>
        public const string BadBingoClicked = "badBingoClicked";
        /// <summary>
        /// The entire FtueCard round is played.
        /// </summary>
        public const string RoundEnded = "roundEnded";
        /// <summary>
        /// The FtueRoundView tip is hidden at some point.
        /// </summary>
        public const string TipHidden = "tipHidden";
        /// <summary>
        /// A powerup on FtueCard is clicked.
        /// </summary>
        public const string PowerupClicked = "powerupClicked";
        /// <summary>
        /// A shadow card (only after the Daub Alert is won) is requested.
        /// </summary>
        public const string ShadowCardRequested = "shadowCardShowing";
        /// <summary>
        /// Posted by the view when the shadow card sequence is over.
        /// </summary>
        public const string ShadowCardFinished = "shadowCardFinished";
        /// <summary>
        /// A shadow card (only after the Daub Alert is won) has been shown and the player can continue.
        /// </summary>
        public const string ShadowCardPopupShown = "shadowCardPopupShown";
        /// <summary>
        /// A finger tip near the bingo button is requested to show.
        /// </summary>
        public const string BingoPointerRequested = "bingoPointerRequested";
        /// <summary>
        /// A finger tip near the bingo button has been shown.
        /// </summary>
        public const string BingoPointerShown = "bingoPointerShown";
        /// <summary>
        /// Posted to ask for the Daub Alert to be shown on a cell.
        /// </summary>
        public const string DaubAlertRequested = "daubAlertRequested";
        /// <summary>
        /// Posted when a powerup can be used.
        /// </summary>
        public const string PowerupIsReady = "powerupIsReady";
        /// <summary>
        /// Posted once the Daub Alert tip is visible; its string differs from the constant name.
        /// </summary>
        public const string DaubAlertTipShown = "daubAlertShown";
    }
}
