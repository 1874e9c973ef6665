namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    /// <summary>
    /// Requests a round for the level with this number.
    /// </summary>
    internal class LevelRoundRequestDto : HiddenObjectsRequestDto
    {
        /// <summary>
        /// Номер открытого уровня.
        /// </summary>
        public int levelNumber;
    }
}
