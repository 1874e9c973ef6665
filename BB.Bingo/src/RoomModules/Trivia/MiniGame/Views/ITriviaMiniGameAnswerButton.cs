/*
 * Describes an answer button view that exposes its id and button node, is filled with an id, a
 * letter and text, and switches to a correct or wrong state.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Trivia.MiniGame.Views
{
    internal interface ITriviaMiniGameAnswerButton : IContentView, IDisposableOwner
    {
        int Id { get; }

        ButtonNode ButtonNode { get; }

        void Fill(int id, char letter, string text);

        void ToCorrect();

        void ToWrong();
    }
}
