/*
 * A content view for one flying item, with settable Bezier path tuning and fly duration, plus
 * rotate, show, hide and twist commands that act at once.
 */
using BB.Assets;

namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Views.FlyItemView
{
    public interface IFlyItemView : IContentView
    {
        float BezierPointSegmentLengthCoefficient { get; set; }
        int BezierPointSegmentRotationAngle { get; set; }
        int FlyDurationMs { get; set; }

        void Rotate(
            int angle);

        void Show();

        void Hide();

        void Twist();
    }
}
