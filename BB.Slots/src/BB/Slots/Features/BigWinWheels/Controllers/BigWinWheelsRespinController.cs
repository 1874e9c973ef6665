/*
 * Shows the respin dialog and completes with true for a respin or false for collect. OnStart fills
 * one dialog slot per prize, hides the wheels and shows the dialog. Only after that does it wire
 * the two buttons. Either click removes both handlers, hides the dialog and completes.
 */
using BB.Controllers;
using BB.Slots.Features.BigWinWheels.Controllers.Parameters;
using BB.Slots.Features.BigWinWheels.Views;
using BB.MonosyneExt;

namespace BB.Slots.Features.BigWinWheels.Controllers
{
    internal class BigWinWheelsRespinController : ControllerWithResultBase<bool>
    {
        private readonly BigWinWheelsRespinControllerParams _parameters;

        public BigWinWheelsRespinController(BigWinWheelsRespinControllerParams parameters)
        {
            _parameters = parameters;
        }

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // Slots are filled before the dialog appears, so it never shows empty fields.
            SetPrizeFields(_parameters.PrizesWon);

            await _parameters.View.HideWheelsAsync().ConfigureAwait(true);
            await _parameters.View.ToggleRespinDialogAsync(true).ConfigureAwait(true);

            _parameters.View.RespinButton.Clicked += RespinButtonOnClicked;
            _parameters.View.CollectButton.Clicked += CollectButtonOnClicked;
        }

        private async void RespinButtonOnClicked()
        {
            await CompleteControllerAsync(true).ConfigureAwait(true);
        }

        private async void CollectButtonOnClicked()
        {
            await CompleteControllerAsync(false).ConfigureAwait(true);
        }

        /// <summary>
        /// Unsubscribing before the hide animation stops a second click from completing the
        /// controller twice.
        /// </summary>
        private async System.Threading.Tasks.Task CompleteControllerAsync(bool doRespin)
        {
            Unsubscribe();

            await _parameters.View.ToggleRespinDialogAsync(false).ConfigureAwait(true);

            Complete(doRespin);
        }

        protected override void OnStop()
        {
            Unsubscribe();
        }

        protected override void OnDispose()
        {
        }

        private void Unsubscribe()
        {
            _parameters.View.RespinButton.Clicked -= RespinButtonOnClicked;
            _parameters.View.CollectButton.Clicked -= CollectButtonOnClicked;
        }

        /// <summary>
        /// Slot i shows prizes[i]. A locked prize shows a question mark. An unlocked item prize
        /// shows the item, flagged true when it has not been collected. Any other unlocked prize
        /// shows its coin Amount.
        /// </summary>
        private void SetPrizeFields(SectorPrize[] prizes)
        {
            for (var i = 0; i < prizes.Length; i++)
            {
                var prize = prizes[i];

                if (!prize.IsLocked)
                {
                    if (prize.HasItem)
                    {
                        _parameters.View.SetRespinDialogItemPrize(i, prize.Item.Id, !prize.Item.IsCollected);
                    }
                    else
                    {
                        _parameters.View.SetRespinDialogCoinsPrize(i, prize.Amount);
                    }
                }
                else
                {
                    _parameters.View.SetRespinDialogQuestionMark(i);
                }
            }
        }
    }
}
