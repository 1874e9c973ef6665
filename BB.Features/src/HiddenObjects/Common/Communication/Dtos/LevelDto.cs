namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    /// <summary>
    /// Only the theme id is needed to load a round.
    /// </summary>
    internal class LevelDto
    {
        /// <summary>
        /// Идентификатор стиля.
        /// </summary>
        public int themeId;
    }
}
