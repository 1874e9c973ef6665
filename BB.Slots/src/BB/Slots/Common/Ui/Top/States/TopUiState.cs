/*
 * Groups the four presenter states of the top UI: panel, total win meter tooltip, collection
 * tooltip and collection button. Clone builds new state objects with the same flags, so changing
 * the copy leaves the original as it was. Default shows the panel with bonus spins as given and
 * everything else off; AllHidden hides everything and disables the collection button.
 */
namespace BB.Slots.Common.Ui.Top.States
{
    public class TopUiState
    {
        public TopPanelPresenterState TopPanelState;
        public TooltipPresenterState TotalWinMeterState;
        public TooltipPresenterState CollectionToolipState;
        public ButtonPresenterState CollectionButtonState;

        /// <summary>
        /// Every field starts non-null with all flags false.
        /// </summary>
        public TopUiState()
        {
            TopPanelState = new TopPanelPresenterState();
            TotalWinMeterState = new TooltipPresenterState();
            CollectionToolipState = new TooltipPresenterState();
            CollectionButtonState = new ButtonPresenterState();
        }

        public TopUiState Clone()
        {
            return new TopUiState
            {
                TopPanelState = new TopPanelPresenterState(TopPanelState.IsVisible, TopPanelState.ShowBonusSpins),
                TotalWinMeterState = new TooltipPresenterState(TotalWinMeterState.IsVisible),
                CollectionButtonState = new ButtonPresenterState(CollectionButtonState.IsDisabled),
                CollectionToolipState = new TooltipPresenterState(CollectionToolipState.IsVisible)
            };
        }

        /// <summary>
        /// isBonusSpins true gives a visible panel with bonus spins shown, both tooltips hidden and
        /// the button enabled.
        /// </summary>
        public static TopUiState Default(bool isBonusSpins)
        {
            return new TopUiState
            {
                TopPanelState = new TopPanelPresenterState(true, isBonusSpins),
                CollectionToolipState = new TooltipPresenterState(),
                CollectionButtonState = new ButtonPresenterState(),
                TotalWinMeterState = new TooltipPresenterState()
            };
        }

        public static TopUiState AllHidden()
        {
            return new TopUiState
            {
                TopPanelState = new TopPanelPresenterState(),
                TotalWinMeterState = new TooltipPresenterState(),
                CollectionButtonState = new ButtonPresenterState(true),
                CollectionToolipState = new TooltipPresenterState()
            };
        }
    }
}
