namespace lornerex.NorvaBex.Core.Internal
{
    /// <summary>Names under which the card and folder services log their tasks.</summary>
    internal static class bbgTask
    {
        public const string TaskReadingFileName = "ReadingFile";
        public const string TaskAddingCardInZipName = "AddingCardInZip";
        public const string TaskWatchingDirectoryName = "WatchingDirectory";
    }

    /// <summary>Extensions of the tachograph files the folder watcher hands on for import.</summary>
    internal static class bbgFile
    {
        public const string NewFileNameExtension01 = ".ddd";
        public const string NewFileNameExtension02 = ".tgd";
    }
}
