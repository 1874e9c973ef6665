/*
 * Describes a cancellable minigame popup that yields a Unit result and changes state by won tier
 * or to a completed trivia state.
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;

namespace BB.Bingo.RoomModules.Trivia.MiniGame.Views
{
    internal interface ITriviaMiniGamePopUp : IContentViewWithResult<Unit>, ICancallable
    {
        void ChangeStateByWonTier(int tier);

        void ToCompleteTriviaState();
    }
}
