namespace 돛
{
    using lornerex.App.SmartCard;
    using lornerex.MishmashDB;
    using lornerex.NorvaBex.API;
    using lornerex.NorvaBex.API.Interface;
    using System.Threading;

    /// <summary>
    ///        Класс ProcessedAxleLoadData.
    /// </summary>
    internal class ProcessedAxleLoadData
    {
        /// <summary>
        ///        Свойство Data.
        /// </summary>
        public TransactionData Data
        {
            get;
            set;
        }

        /// <summary>
        ///        Свойство Lock.
        /// </summary>
        public mmLock Lock
        {
            get;
            set;
        }
    }
}
