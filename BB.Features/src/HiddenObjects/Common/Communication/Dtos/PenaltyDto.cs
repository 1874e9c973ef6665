namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    /// <summary>
    /// One penalty step of a round, copied field by field into PenaltyModel.
    /// </summary>
    internal class PenaltyDto
    {
        /// <summary>
        /// Номер предмета.
        /// </summary>
        public int orderNumber;
        
        /// <summary>
        /// Количество доступных ошибок.
        /// </summary>
        public int errorsCount;
        
        /// <summary>
        /// Время, которое прибавляется к таймеру до конца раунда после ошибки (секунды).
        /// </summary>
        public int errorsSeconds;
        
        /// <summary>
        /// Время, которое будет добавлено в штраф (секунды).
        /// </summary>
        public int penaltySeconds;
    }
}
