/*
 * Wraps one drawing being colored: its touch view, mission, game data, and the drawing's
 * painted-area counter and status. CreateFrom unpacks a ColoringDrawingDataModel into the private
 * constructor. The constructor shares the drawing's own counter and status objects and listens to
 * the counter. Each change to the painted count then recomputes the status, so callers move
 * progress by writing AreasPainted or calling ClearProgress, and read the result from Status.
 */
namespace BB.Features.Coloring.Common.DrawingEditor.Common
{
    using BB.Features.Coloring.Common.Drawing.Views;
    using BB.Features.Coloring.Common.Models;
    using BB.Features.Coloring.Common.Models.Drawing;
    using BB.Utils;

    internal class ColoringDrawingContext
    {
        public readonly IColoringDrawingTouchView DrawingView;
        public readonly ObservableObject<int> AreasPainted;
        public readonly ObservableObject<ColoringDrawingStatus> Status;
        public readonly int AreasTotalCount;

        private ColoringDrawingContext(
            IColoringDrawingTouchView drawingView,
            ColoringGameDataModel gameData,
            ColoringDrawingModel drawing,
            ColoringMissionModel mission)
        {
            DrawingView = drawingView;
            AreasTotalCount = drawing.AreasTotalCount;
            // The casts require the drawing to expose ObservableObject instances; writes through
            // these fields reach the same objects the drawing holds.
            AreasPainted = (ObservableObject<int>)drawing.AreasPainted;
            Status = (ObservableObject<ColoringDrawingStatus>)drawing.Status;
            Mission = mission;

            GameData = gameData;
            Drawing = drawing;

            AreasPainted.ValueChanged += OnAreasPaintedChanged;
        }

        public ColoringMissionModel Mission { get; set; }
        public ColoringGameDataModel GameData { get; private set; }
        public ColoringDrawingModel Drawing { get; private set; }

        public static ColoringDrawingContext CreateFrom(
            IColoringDrawingTouchView drawingView,
            ColoringDrawingDataModel drawingDataModel)
        {
            return new ColoringDrawingContext(drawingView, drawingDataModel.GameData, drawingDataModel.Drawing, drawingDataModel.Mission);
        }

        /// <summary>
        /// Replaces only GameData and Drawing; the observable fields and AreasTotalCount stay bound
        /// to the drawing given at construction.
        /// </summary>
        public void SaveSynchronized(ColoringGameDataModel gameData, ColoringDrawingModel drawing)
        {
            GameData = gameData;
            Drawing = drawing;
        }

        public void ClearProgress()
        {
            AreasPainted.Value = 0;
        }

        /// <summary>
        /// Once Submitted, later counts are ignored. Otherwise, with 12 areas in total: 0 gives
        /// Empty, 5 gives InProgress and 12 gives ReadyToSubmit. A count above 12 matches no branch
        /// and leaves Status as it was.
        /// </summary>
        private void OnAreasPaintedChanged(int newValue)
        {
            if (Status.Value == ColoringDrawingStatus.Submitted)
            {
                return;
            }

            if (newValue == 0)
            {
                Status.Value = ColoringDrawingStatus.Empty;
            }
            else if (newValue < AreasTotalCount)
            {
                Status.Value = ColoringDrawingStatus.InProgress;
            }
            else if (newValue == AreasTotalCount)
            {
                Status.Value = ColoringDrawingStatus.ReadyToSubmit;
            }
        }
    }
}
