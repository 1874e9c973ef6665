/*
 * One rewards table item, shown or hidden at once or with animation, or set to a static or empty
 * state.
 */
using BB.Assets;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views
{
    interface IDaubOMeterRewardsTableItemView : IContentView
    {
        void Show();
        void Hide();

        void ShowStatic();
        void ShowEmpty();

        Task ShowAsync();
        Task HideAsync();
    }
}
