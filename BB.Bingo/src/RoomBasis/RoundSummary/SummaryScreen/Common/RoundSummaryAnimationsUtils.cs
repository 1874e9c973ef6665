/*
 * Builds the movement parameters for reward items flying across the round summary screen. Each
 * public method pairs a four-point path with rotation, scale and duration settings, mostly taken
 * from RoundSummaryConstants. The private path builders receive world coordinates and convert
 * every point into the local space of the view's current state content, so each returned path is
 * relative to that content. Accrue and collection flights share one arched path, the
 * wheel-progress flight passes through world Y zero, and the announce flight has no points off the
 * line between its ends.
 */
using BB.Assets;
using BB.Bingo.Common.Actions;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Features.Models.Rewards;
using Monosyne;
using Monosyne.Renderers;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common
{
    internal static class RoundSummaryAnimationsUtils
    {
        /// <summary>
        /// ScaleCoeff is fixed at Vector2D.One here, while the collection variant computes it from
        /// sizes. Callers can pass rotate false to turn off rotation.
        /// </summary>
        public static MovementParams GetAccrueRewardsFlyParams(Vector2D fromPoint, Vector2D toPoint,
                                                               IRoundSummaryView view, RewardType rewardType, bool rotate = true)
        {
            return new MovementParams
            {
                PathPoints = CalcAccrueRewardFlyPathPoints(view, fromPoint, toPoint),
                Rotate = rotate,
                RotationAngle = RoundSummaryConstants.FlyRewardRotateAngle,
                DurationMs = RoundSummaryConstants.FlyRewardDurationMs,
                Scale = true,
                ScaleCoeff = Vector2D.One
            };
        }

        /// <summary>
        /// Sets no rotation fields. It starts from an InitialScale of zero with ScaleCoeff one, and
        /// uses the announce duration instead of the fly duration.
        /// </summary>
        public static AnnounceCurrencyFlyActionParams GetAnnounceRewardsFlyParams(
            Vector2D fromPoint, Vector2D toPoint, IRoundSummaryView view, RewardType rewardType)
        {
            return new AnnounceCurrencyFlyActionParams
            {
                PathPoints = CalcAnnounceRewardFlyPathPoints(view, fromPoint, toPoint),
                Scale = true,
                ScaleCoeff = Vector2D.One,

                DurationMs = RoundSummaryConstants.AnnounceRewardDurationMs,
                InitialScale = Vector2D.Zero
            };
        }

        /// <summary>
        /// Uses the same path, rotation and duration as the accrue flight. ScaleCoeff comes from
        /// Stretch.CalculateScale in Cover mode, using the item's target size in the collections
        /// table (looked up by id) and the given size, so the scale depends on the slot the item
        /// lands in.
        /// </summary>
        public static MovementParams GetCollectionRewardsFlyParams(Vector2D fromPoint, Vector2D toPoint,
                                                                   int id,
                                                                   IRoundSummaryView view,
                                                                   Size size)
        {
            return new MovementParams
            {
                PathPoints = CalcAccrueRewardFlyPathPoints(view, fromPoint, toPoint),
                Rotate = true,
                RotationAngle = RoundSummaryConstants.FlyRewardRotateAngle,
                Scale = true,
                ScaleCoeff = Stretch.CalculateScale(
                    StretchMode.Cover,
                    StretchDirection.Both,
                    view.CollectionsTableComponent.GetItemTargetSize(id),
                    size
                ),
                DurationMs = RoundSummaryConstants.FlyRewardDurationMs
            };
        }
        
        /// <summary>
        /// Extension method. The destination is always the wheel progress coordinates and the
        /// rotation angle is a literal 360. No scale fields are set, so the MovementParams defaults
        /// apply to them.
        /// </summary>
        public static MovementParams GetWooProgressCollectionFlyParams(this IRoundSummaryView view,Vector2D fromPoint)
        {
            var toPoint = view.WheelProgressComponent.CalculateProgressCoordinates();
            
            return new MovementParams
            {
                PathPoints = CalcAccrueWooCollectionFlyPathPoints(view, fromPoint, toPoint),   
                Rotate = true,
                RotationAngle = 360,
                DurationMs = RoundSummaryConstants.FlyRewardDurationMs
            };
        }
        
        private static Vector2D[] CalcAccrueWooCollectionFlyPathPoints(IRoundSummaryView view, Vector2D fromPoint,
                                                              Vector2D toPoint)
        {
            // The two middle points sit at world Y 0 above each end. For example, from (100, 500)
            // to (300, 400) gives (100,500), (100,0), (300,0), (300,400) before conversion.
            var startOrauntPoint = new Vector2D(fromPoint.X, 0);
            var endOrauntPoint = new Vector2D(toPoint.X, 0);
            var points = new[] {fromPoint, startOrauntPoint, endOrauntPoint, toPoint}; 
            for (var i = 0; i < points.Length; i++)
            {
                points[i] = view.CurrentStateView.Content.CalculateWorldToLocal(points[i]);   
            }
            return points;
        }
        
        private static Vector2D[] CalcAnnounceRewardFlyPathPoints(IRoundSummaryView view, Vector2D fromPoint,
                                                                  Vector2D toPoint)
        {
            // Each endpoint is repeated so the array keeps the four-point layout of the other
            // paths without any point off the from-to line.
            var points = new[] {fromPoint, fromPoint, toPoint, toPoint}; 
            for (var i = 0; i < points.Length; i++)
            {
                points[i] = view.CurrentStateView.Content.CalculateWorldToLocal(points[i]);   
            }
            return points;
        }

        private static Vector2D[] CalcAccrueRewardFlyPathPoints(IRoundSummaryView view, Vector2D fromPoint,
                                                               Vector2D toPoint)
        {
            // The middle points sit at half the smaller of the two end Y values. For example, from
            // (200, 800) to (600, 300) gives maxLineY 150 and the points (200,800), (200,150),
            // (600,150), (600,300). When both ends are at Y 0, all four points lie on Y 0.
            var maxLineY = System.Math.Min(fromPoint.Y, toPoint.Y) / 2;
            var maxLineFromPoint = new Vector2D(fromPoint.X, maxLineY);
            var maxLineToPoint = new Vector2D(toPoint.X, maxLineY);
            var points = new Vector2D[] {fromPoint, maxLineFromPoint, maxLineToPoint, toPoint}; 
            for (var i = 0; i < points.Length; i++)
            {
                // The conversion runs only after the points are built, so the arch height is
                // worked out in world units, not content-local ones.
                points[i] = view.CurrentStateView.Content.CalculateWorldToLocal(points[i]);   
            }
            return points;
        }
    }
}
