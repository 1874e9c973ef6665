/*
 * Round feature bar contract: a current-mode setter, animation playback and the world position
 * targeted by progress.
 */
using Monosyne;
using ContentSystem.Scenes;
using BB.Assets;

namespace BB.Bingo.RoomModules.HorseRace.RoundFeatureBar.Views
{
    interface IHorseRaceRoundFeatureBarView: IContentView, IDisposableOwner
    {
        Vector2D ProgressTargetWorldPosition { get; }
        void SetMode(int current);
        void PlayAnimation();
    }
}
