namespace 돛
{
    using System.Collections.Generic;

    /// <summary>
    ///        Класс TransactionData.
    /// </summary>
    internal class TransactionData
    {
        /// <summary>
        ///        Свойство ClassTag.
        /// </summary>
        public string ClassTag
        {
            get;
            set;
        }

        /// <summary>
        ///        Свойство DateTimeTag.
        /// </summary>
        public ImportKind DateTimeTag
        {
            get;
            set;
        }

        /// <summary>
        ///        Свойство Details.
        /// </summary>
        public bool Details
        {
            get;
            set;
        }

        /// <summary>
        ///        Свойство Files.
        /// </summary>
        public List<AxleLoadFile> Files
        {
            // Starts as an empty list, so an object built without setting it can be enumerated
            // without a null check.
            get;
            set;
        } = new List<AxleLoadFile>();

    }
}
