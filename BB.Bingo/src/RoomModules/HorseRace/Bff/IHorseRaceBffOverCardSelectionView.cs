/*
 * View contract over card selection that computes the world position targeted by the Bff bundle.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.HorseRace.Bff
{
    interface IHorseRaceBffOverCardSelectionView: IContentView
    {
        Vector2D CalculateBffBundleTargetWorldPosition();
    }
}
