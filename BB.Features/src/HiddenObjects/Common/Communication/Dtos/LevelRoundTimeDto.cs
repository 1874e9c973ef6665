namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    /// <summary>
    /// Round timing as Unix timestamps, filled from a LevelRoundTimeModel.
    /// </summary>
    internal class LevelRoundTimeDto
    {
        /// <summary>
        /// Unix-время открытия окна поиска предметов.
        /// </summary>
        public long openTime;
        
        /// <summary>
        /// Unix-время отображения поисковой области.
        /// </summary>
        public long startTime;

        /// <summary>
        /// Unix-время скрытия поисковой области.
        /// </summary>
        public long finishTime;
    }
}
