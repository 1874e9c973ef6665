namespace NorvaBex.App
{
    /// <summary>Style values the dialogs of this namespace share.</summary>
    internal static class Setup
    {
        internal static class Style
        {
            public const string Spacing = "8dip";
            public const string Margin = "6dip";
        }
    }
}
