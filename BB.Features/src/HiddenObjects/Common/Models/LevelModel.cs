/*
 * Base level model holding only a theme id; LevelCardModel extends it.
 */
namespace BB.Features.HiddenObjects.Common.Models
{
    internal class LevelModel
    {
        public readonly int ThemeId;

        public LevelModel(int themeId)
        {
            ThemeId = themeId;
        }
    }
}
