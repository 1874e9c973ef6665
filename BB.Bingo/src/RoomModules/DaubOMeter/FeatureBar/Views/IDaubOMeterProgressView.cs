/*
 * Shows daub-o-meter progress, tier and rewards table. It exposes its nodes so that animators can
 * move and restyle them.
 */
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.DaubOMeter.FeatureBar.Views
{
    interface IDaubOMeterProgressView : BB.Assets.IContentView
    {
        DaubOMeterProgressMarker ProgressMarker { get; }
        ProgressBarNode ProgressBar { get; }
        IDaubOMeterRewardsTableView RewardsTableView { get; }
        ContainerNode RewardsTablePlaceholder { get; }
        TtfTextNode2 TierText { get; }
        AbstractNode CollectTargetPlaceholder { get; }

        void ResetToDefault();

        /// <summary>
        /// Tier drives the colour style and the arrow position, while progress drives the bar, the
        /// text and the marker state.
        /// </summary>
        void ChangeColorStyleByTier(int tier);
        void SetProgress(int progress, bool onlyText = false);
        void ChangeMarkerStateByProgress(int progress);

        /// <summary>
        /// The table is attached and removed here, but its animation is started and stopped with
        /// separate calls.
        /// </summary>
        void SetRewardsTable(IDaubOMeterRewardsTableView table);
        void RemoveRewardsTable();
        void StartRewardsAnimation();
        void StopRewardsAnimation();

        void SetArrowToTierPoint(int tier);

        /// <summary>
        /// Task is written with its full namespace because the file has no using for
        /// System.Threading.Tasks.
        /// </summary>
        System.Threading.Tasks.Task PlayWinTierAnimationAsync();
        System.Threading.Tasks.Task RotateArrowToTierPointAsync(int fromTier, int toTier);

        void Show(int progress);

        /// <summary>
        /// Takes both a tier and a progress value, whereas Show takes progress only.
        /// </summary>
        void InitializeView(int tierNumber, int progress);
    }
}
