/*
 * Declares a board power-up view whose type is set by a string.
 */
using BB.Assets;
using ContentSystem.Scenes;

namespace BB.Features.Dice.Common.Views
{
    internal interface IBoardPowerUpView : IContentView
    {
        void SetType(string powerUpType);
    }
}
