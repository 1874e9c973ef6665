/*
 * Shows a ball slider bar only while the user's round is running. When the round starts it creates
 * a fresh BallSliderRoundBarController as a child controller, and when the round summary starts it
 * removes that controller. Between rounds it listens to card purchases to pick the slider mode, so
 * the bar uses whatever mode the last CardsBuying event chose before UserRoundStarting fired. The
 * three subscriptions exist only between OnStart and OnStop.
 */
using BB.Bingo.Room.Common.Events;
using BB.Bingo.Room.Modules.Common;
using BB.Bingo.RoomBasis.BallSlider.BallSliderRoundBar;
using BB.Commands;
using Ioc;

namespace BB.Bingo.RoomBasis.BallSlider
{
    internal class BallSliderModuleController : ModuleControllerBase
    {
        private readonly BingoEventAggregator _bingoEventAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;

        private BallSliderRoundBarController _ballsSliderBar;
        /// <summary>
        /// Last mode chosen by OnCardsBuying; it starts as Single and is set back to Single when a
        /// bar is removed, so a round with no purchase event gets the single-card layout.
        /// </summary>
        private BallsSliderMode _sliderBarMode;

        public BallSliderModuleController(BingoEventAggregator bingoEventAggregator, ICreateControllerCommand createControllerCommand)
        {
            _bingoEventAggregator = bingoEventAggregator;
            _createControllerCommand = createControllerCommand;
        }


        public override bool HasFastInitialization => true;


        #region Overrides of ModuleControllerBase

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Subscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Started.Subscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.CardsBuying.Subscribe(OnCardsBuying);
        }

        protected override void OnStop()
        {
            _bingoEventAggregator.Room.UserRoundStarting.Unsubscribe(OnUserRoundStarting);
            _bingoEventAggregator.Room.RoundSummary.Started.Unsubscribe(OnRoundSummaryStarted);
            _bingoEventAggregator.Room.CardsBuying.Unsubscribe(OnCardsBuying);
        }

        protected override void OnDispose()
        {
        }

        #endregion

        private void OnUserRoundStarting()
        {
            ActivateBallsSliderBar();
        }

        private void OnRoundSummaryStarted()
        {
            DeactivateBallsSliderBar();
        }

        private void OnCardsBuying(int amount)
        {
            // Buying 2 or more cards selects Multiply; an amount of 1, 0 or less selects Single.
            _sliderBarMode = amount > 1 ? BallsSliderMode.Multiply : BallsSliderMode.Single;
        }

        private void ActivateBallsSliderBar()
        {
            // The mode is read once here, so a purchase made after the round started does not
            // change the bar already on screen.
            var parameters = new BallSliderRoundBarController.Parameters(_sliderBarMode);
            _ballsSliderBar = _createControllerCommand.CreateAndAddController<BallSliderRoundBarController, BallSliderRoundBarController.Parameters>(this, parameters, null, ViewContext, Canvas);
        }

        private void DeactivateBallsSliderBar()
        {
            if (_ballsSliderBar != null)
            {
                RemoveController(_ballsSliderBar);
                // The mode is reset only when a bar was actually removed, so a summary with no
                // preceding round start leaves the chosen mode as it was.
                _sliderBarMode = BallsSliderMode.Single;
            }
        }
    }
}
