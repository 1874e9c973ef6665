/*
 * Immutable trivia question made of an id, text, an image asset with a WithImage flag, and answer
 * options that each pair an id with an answer string.
 */
using BB.Features.Assets.Models;

namespace BB.Bingo.RoomModules.Trivia.Common.Models
{
    internal class TriviaQuestionModel
    {
        public readonly int Id;

        public readonly bool WithImage;

        public readonly AssetModel ImageAsset;

        public readonly string Text;

        public readonly Option[] Options;

        public TriviaQuestionModel(int id, bool withImage, AssetModel imageAsset, string text, Option[] options)
        {
            Id = id;
            WithImage = withImage;
            ImageAsset = imageAsset;
            Text = text;
            Options = options;
        }

        /// <summary>
        /// Nested, so options are referred to as TriviaQuestionModel.Option; each holds only an id
        /// and an answer string.
        /// </summary>
        public class Option
        {
            public readonly int Id;
            public readonly string Answer;

            public Option(int id, string answer)
            {
                Id = id;
                Answer = answer;
            }
        }
    }
}
