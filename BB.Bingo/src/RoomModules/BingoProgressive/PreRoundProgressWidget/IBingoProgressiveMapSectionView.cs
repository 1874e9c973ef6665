/*
 * Content view whose progress is set as a value against a maximum.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.BingoProgressive.PreRoundProgressWidget
{
    internal interface IBingoProgressiveMapSectionView : IContentView, IDisposableOwner
    {
        void SetProgress(float value, float max);
    }
}
