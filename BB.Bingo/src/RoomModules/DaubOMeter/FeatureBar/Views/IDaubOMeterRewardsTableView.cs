/*
 * A rewards table that receives its item views as an array and can start or stop switching between
 * them.
 */
using BB.Assets;

namespace BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views
{
    interface IDaubOMeterRewardsTableView : IContentView
    {
        void SetItemsViews(IDaubOMeterRewardsTableItemView[] views);

        void StartSwitchRewardsAnimation();
        void StopSwitchRewardsAnimation();
    }
}
