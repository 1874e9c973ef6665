/*
 * A summary animation part. Init takes the collected, new and old point counts and the item
 * models. The part then offers async steps to show a number of items, show an available pack and
 * hide.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.PickPack.RoundSummary.Views {
    internal interface IPickPackSummaryAnimView : IRoundSummaryPartialView {

        void Init(int collectedPoints, int newPoints, int oldPoints, PickPackItemsModel[] items);
        Task ShowAsync(int itemCount);

        Task ShowAvailablePackAsync(int packId);

        Task HideAsync();
    }
}
