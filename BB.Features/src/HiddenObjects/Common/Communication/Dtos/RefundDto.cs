namespace BB.Features.HiddenObjects.Common.Communication.Dtos
{
    /// <summary>
    /// A non-null refund becomes a RefundModel, and a null one means no refund.
    /// </summary>
    internal class RefundDto
    {
        /// <summary>
        /// Возмещенное количество подсказок для текущего уровня.
        /// </summary>
        public int amount;
    }
}
