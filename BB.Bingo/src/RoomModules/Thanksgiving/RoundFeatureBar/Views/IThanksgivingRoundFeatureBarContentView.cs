/*
 * Defines the feature bar content view, which switches boost on or off and takes a bingo state for
 * none, one, or a given count.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundFeatureBar.Views
{
    internal interface IThanksgivingRoundFeatureBarContentView : IContentView, IDisposableOwner
    {
        void SetBoostState(bool isBoostActive);

        void SetNoBingoState();

        void SetOneBingoState();

        void SetMultipleBingoState(int bingoCount);
    }
}
