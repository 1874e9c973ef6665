/*
 * The dice meta section of the round summary: a progress bar set up with a value, a maximum and a
 * dice count, followed by awaitable steps to increase the dice, show the item counts and show a
 * button.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Scene.V3;
using BB.Bingo.RoomModules.DiceMeta.Common.Models;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.DiceMeta.RoundSummary.Views
{
    public interface IDiceMetaSummaryView : IRoundSummaryPartialView
    {
        ProgressBarNode ProgressBar { get; }
        void Init(int value, int max, int diceCount);
        Task IncreaseDiceAsync();
        
        Task ShowAsync(DiceMetaItemsCountModel itemsCountModel, int totalItems);

        Task ShowButtonAsync();
    }
}
