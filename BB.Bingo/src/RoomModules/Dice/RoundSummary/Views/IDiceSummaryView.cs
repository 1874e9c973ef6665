/*
 * The dice section of the round summary: a progress bar and rolls-count text, flying dice views
 * from the caller, a booster bar, and actions for the button push and the dice count.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using Monosyne.Actions;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Dice.RoundSummary.Views
{
    public interface IDiceSummaryView : IRoundSummaryPartialView
    {
        AbstractTextRendererNode RollsCountTextNode { get; }
        ProgressBarNode ProgressBar { get; }

        /// <summary>
        /// Because this interface is public, IDiceFlyingView must also be public, and it is
        /// declared so.
        /// </summary>
        void SetDiceFlyingViews(IDiceFlyingView[] views);

        /// <summary>
        /// Takes the bar value and maximum together with the dice count.
        /// </summary>
        void Init(int value, int max, int diceCount);

        void SetStartItems(DiceItemsProgressModel progressModel, int totalCollectedRolls);

        /// <summary>
        /// System types are written in full because the file has no using for System or
        /// System.Threading.Tasks.
        /// </summary>
        void SetBoosterBar(System.DateTime expiration);

        System.Threading.Tasks.Task ShowBoosterIndicationAsync();
        System.Threading.Tasks.Task HideBoosterIndicationAsync();
        System.Threading.Tasks.Task ShowAsync(int itemCount);
        System.Threading.Tasks.Task HideAsync();

        AbstractAction GetPushButtonAction();
        AbstractAction GetDiceCountAction();
    }
}
