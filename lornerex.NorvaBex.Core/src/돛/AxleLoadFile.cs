namespace 돛
{
    using lornerex.NorvaBex.API.Interface;

    /// <summary>
    ///        Класс AxleLoadFile.
    /// </summary>
    internal class AxleLoadFile
    {
        /// <summary>
        ///        Свойство File.
        /// </summary>
        public FileData File
        {
            get;
            set;
        }

        /// <summary>
        ///        Свойство FileInfo.
        /// </summary>
        public FileInfo FileInfo
        {
            get;
            set;
        }
    }
}
