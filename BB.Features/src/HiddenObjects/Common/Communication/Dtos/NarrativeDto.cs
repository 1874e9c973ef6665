namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    /// <summary>
    /// Converted into NarrativeModel. A null value means no story is shown.
    /// </summary>
    internal class NarrativeDto
    {
        /// <summary>
        /// Ссылка на StorybookGameData в DC.
        /// </summary>
        public int resourceId;
    }
}
