// Text table of the legal plug-ins: each accessor returns its own name (the texts are not in the dump).
namespace lornerex.NorvaBex.Core.PlugIn
{
    /// <summary>
    /// Holds no state of its own; callers reach the accessors as Loc.cLoad and a name.
    /// </summary>
    internal static class Loc
    {
        /// <summary>
        /// Every accessor is an expression-bodied property evaluated on each read that returns its
        /// own identifier through nameof, so there is no lookup and the value is the name exactly
        /// as spelled.
        /// </summary>
        internal static class cLoad
        {
            /// <summary>
            /// Because the text is the name, no two accessors return the same string, and renaming
            /// one changes what every caller gets; the prefixes group the entries only by spelling,
            /// not by any code here.
            /// </summary>
            public static string Act_Availability => nameof(Act_Availability);
            public static string Act_Break => nameof(Act_Break);
            public static string Act_Driving => nameof(Act_Driving);
            public static string Act_OffDuty => nameof(Act_OffDuty);
            public static string Act_OtherWork => nameof(Act_OtherWork);
            public static string Act_Rest => nameof(Act_Rest);
            public static string Act_Work => nameof(Act_Work);
            public static string Art_Break => nameof(Art_Break);
            public static string Art_DailyRest => nameof(Art_DailyRest);
            public static string Art_WeeklyRest => nameof(Art_WeeklyRest);
            public static string Core_Author => nameof(Core_Author);
            public static string Core_NVErsion => nameof(Core_NVErsion);
            public static string Core_NVLabel => nameof(Core_NVLabel);
            public static string Core_NVNote => nameof(Core_NVNote);
            public static string Core_PD_Author => nameof(Core_PD_Author);
            public static string Core_Publisher => nameof(Core_Publisher);
            public static string Core_Source => nameof(Core_Source);
            public static string Let_ShortenedRest => nameof(Let_ShortenedRest);
            public static string Par_DailyRest => nameof(Par_DailyRest);
            public static string Par_Main => nameof(Par_Main);
            public static string Par_ShortenedRest => nameof(Par_ShortenedRest);
            public static string Z111_Article => nameof(Z111_Article);
            public static string Z111_Paragraph => nameof(Z111_Paragraph);
            public static string Z111_Source => nameof(Z111_Source);
            /// <summary>
            /// Follows the same rule as the others: it returns the string n_589_MHD.
            /// </summary>
            public static string n_589_MHD => nameof(n_589_MHD);
        }
    }
}
