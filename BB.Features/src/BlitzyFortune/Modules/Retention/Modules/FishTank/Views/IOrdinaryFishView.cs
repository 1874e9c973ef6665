/*
 * An ordinary fish view set up by a numeric skin plus a string-named idle state and gaze
 * direction.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.BlitzyFortune.Modules.Retention.Modules.FishTank.Views
{
    internal interface IOrdinaryFishView : IContentView
    {
        void SetSkin(
            int fishNumber);

        void SetIdleState(
            string state);

        void SetGazeDirection(
            string direction);
    }
}
