namespace lornerex.NorvaBex.Reports.Timeline
{
   /// <summary>Hidden texts of the report timeline; each returns its own name (the strings are not in the sources).</summary>
   internal static class ReportTexts
   {
      public static string CardSourceName() => nameof(CardSourceName);
   }
}
