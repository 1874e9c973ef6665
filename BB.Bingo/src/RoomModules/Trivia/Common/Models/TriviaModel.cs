/*
 * Plain mutable holder of a mod name, a dauber name and a hidden flag.
 */
namespace BB.Bingo.RoomModules.Trivia.Common.Models
{
    internal class TriviaModel
    {
        public string ModName;

        public string DauberName;

        public bool IsHidden;
    }
}
